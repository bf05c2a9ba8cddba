// Stand-in for the mshtml interop assembly (Microsoft HTML Object Library; not served by any package
// registry here). This is NOT the real library: only the interface members src/ calls, written from
// src/cyviRix/Prm/Client/Web/External/Scheduler/{Schedule,CalendarTemplateSlots,CalendarTemplateAssignment}.cs.
// The objects behind these interfaces come from the page's DOM (the hosting browser).
namespace mshtml
{
    /// <summary>An input element of type button.</summary>
    public interface IHTMLInputButtonElement
    {
        string value { get; set; }
    }
}
