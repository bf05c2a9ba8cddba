/*
 * Tests that script in a PrmFormBrowser page reaches an ExternalHandler registered under the
 * cyviRix object, and only that. One test sets and reads a property, calls a method with string,
 * number and bool arguments, and awaits a Task result. Another expects MissingMemberException for
 * an unregistered handler name and for a Dispose call. A third expects disposing the form to clear
 * the handler's ParentForm and ParentControl.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using cyviRix.Prm.Client.UI;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.Web.External;
using WebEngine;
using Xunit;

namespace Prm.Client.Tests.WebBrowser
{
    /// <summary>
    /// The WinForms collection turns off parallel runs, so these form-creating tests run one at a
    /// time.
    /// </summary>
    [Collection("WinForms")]
    public class ScriptBridgeTests
    {
        /// <summary>A script handler written as the handlers of Web/External are.</summary>
        public class Probe : ExternalHandler
        {
            public Probe(PrmDOForm parentForm, UserControl parentControl)
                : base(parentForm, parentControl)
            {
            }

            public int Count { get; set; }

            public string Describe(string name, int times, bool loud)
            {
                // Concatenating a bool gives "True", which is why the test expects "it's:2:True".
                return name + ":" + times + ":" + loud;
            }

            public async Task<string> Later(string text)
            {
                // The delay means the returned Task is not yet complete, so the bridge has to
                // await it.
                await Task.Delay(10);
                return text.ToUpperInvariant();
            }
        }

        /// <summary>Runs the statement as the page does on the UI thread, whose message loop goes on meanwhile.</summary>
        private static object Run(WebView page, string statement)
        {
            Task<object> task = page.RunScript(statement);
            // Polling with DoEvents keeps the UI thread's message loop running while the script
            // finishes, instead of blocking the thread on the task.
            while (!task.IsCompleted)
            {
                Application.DoEvents();
                Thread.Sleep(1);
            }
            // GetAwaiter().GetResult() rethrows the original exception rather than an
            // AggregateException, which lets Assert.Throws<MissingMemberException> match.
            return task.GetAwaiter().GetResult();
        }

        [Fact]
        public void PageScriptSetsAndGetsPropertiesCallsMethodsAndAwaitsTasks()
        {
            using (var form = new PrmFormBrowser())
            {
                form.WebBrowser.AddExternalHandler(new Probe(form, form.WebBrowser));
                WebView page = form.WebBrowser.axWebBrowser;
                page.DocumentText = "<html><body>probe</body></html>";

                Run(page, "cyviRix.Probe.Count = 3;");
                // This passes only if the value comes back boxed as an int, since Assert.Equal
                // compares it as an object.
                Assert.Equal(3, Run(page, "cyviRix.Probe.Count"));
                // In the verbatim string the backslash is kept for the script, where it escapes
                // the quote, so Describe receives it's.
                Assert.Equal("it's:2:True", Run(page, @"cyviRix.Probe.Describe('it\'s', 2, true)"));
                Assert.Equal("LATE", Run(page, "cyviRix.Probe.Later(\"late\")"));
            }
        }

        [Fact]
        public void PageScriptReachesOnlyRegisteredHandlersAndTheirMembers()
        {
            using (var form = new PrmFormBrowser())
            {
                form.WebBrowser.AddExternalHandler(new Probe(form, form.WebBrowser));
                WebView page = form.WebBrowser.axWebBrowser;

                Assert.Throws<MissingMemberException>(() => Run(page, "cyviRix.Admin.codeDescription('a', 'b')"));
                Assert.Throws<MissingMemberException>(() => Run(page, "cyviRix.Probe.Dispose(1)"));
            }
        }

        [Fact]
        public void HandlerDiesWithItsForm()
        {
            var form = new PrmFormBrowser();
            var probe = new Probe(form, form.WebBrowser);

            // The probe is never passed to AddExternalHandler, so this checks only the link its
            // constructor makes.
            form.Dispose();

            Assert.Null(probe.ParentForm);
            Assert.Null(probe.ParentControl);
        }
    }
}
