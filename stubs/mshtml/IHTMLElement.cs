// Stand-in for the mshtml interop assembly (Microsoft HTML Object Library; not served by any package
// registry here). This is NOT the real library: only the interface members src/ calls, written from
// src/cyviRix/Prm/Client/Web/External/Scheduler/{Schedule,CalendarTemplateSlots,CalendarTemplateAssignment}.cs.
// The objects behind these interfaces come from the page's DOM (the hosting browser).
namespace mshtml
{
    /// <summary>An element of the page's DOM.</summary>
    public interface IHTMLElement
    {
        /// <summary>The element's direct children.</summary>
        IHTMLElementCollection children { get; }

        /// <summary>The markup inside the element.</summary>
        string innerHTML { get; set; }

        /// <summary>The markup of the element itself; setting it replaces the element.</summary>
        string outerHTML { get; set; }

        /// <summary>Fires the element's click (its onclick handler in the page script).</summary>
        void click();
    }
}
