// Stand-in for the embedded browser's rendering engine (Internet Explorer): the loaded page's
// document. The engine runs no JavaScript, so a call of a page-script function is only recorded.
using System.Collections.Generic;

namespace WebEngine
{
    public class WebDocument
    {
        private readonly List<string> invokedScripts = new List<string>();

        /// <summary>The page-script functions called on the page, in order.</summary>
        public IList<string> InvokedScripts
        {
            get { return invokedScripts.AsReadOnly(); }
        }

        /// <summary>Calls the page-script function <paramref name="name"/>: recorded, as no script runs; returns null.</summary>
        public object InvokeScript(string name)
        {
            invokedScripts.Add(name);
            return null;
        }
    }
}
