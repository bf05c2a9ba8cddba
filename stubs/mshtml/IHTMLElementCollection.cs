// Stand-in for the mshtml interop assembly (Microsoft HTML Object Library; not served by any package
// registry here). This is NOT the real library: only the interface members src/ calls, written from
// src/cyviRix/Prm/Client/Web/External/Scheduler/{Schedule,CalendarTemplateSlots,CalendarTemplateAssignment}.cs.
// The objects behind these interfaces come from the page's DOM (the hosting browser).
namespace mshtml
{
    /// <summary>A list of DOM elements (IHTMLElement.children).</summary>
    public interface IHTMLElementCollection
    {
        /// <summary>
        /// The element whose id or name is name (index null), or the element at position index (name null);
        /// null when there is none.
        /// </summary>
        object item(object name, object index);
    }
}
