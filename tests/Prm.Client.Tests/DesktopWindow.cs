/*
 * Runs a DesktopForm for a given root on a dedicated STA thread with its own message loop. Before
 * Application.Run, the form is registered as DralanoClientController.newDesktopForm and as the
 * application's main form. The constructor blocks until the form's Shown event fires, or throws
 * after 20 seconds. WaitFor and WaitForDialog poll by invoking a condition on that thread, and
 * Dispose closes the form from its own thread and waits for the thread to end.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.Login;
using cyviRix.Prm.Client.UI.Desktop;

namespace Prm.Client.Tests
{
    /// <summary>The desktop window as the start runs it: on its own UI thread, the controller's form and the main form.</summary>
    public sealed class DesktopWindow : IDisposable
    {
        private readonly Thread thread;

        public DesktopWindow(string root)
        {
            // Signalled from the window's thread when the form first shows, and awaited by the
            // constructor.
            var shown = new ManualResetEventSlim();
            thread = new Thread(() =>
            {
                Form = new DesktopForm(root);
                DralanoClientController.newDesktopForm = Form;
                PrmApplication.ApplicationContext.SetMainForm(Form);
                Form.Shown += (sender, e) => shown.Set();
                Application.Run(Form);
            });
            // WinForms needs a single-threaded apartment for its OLE-based features.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            if (!shown.Wait(TimeSpan.FromSeconds(20)))
            {
                throw new TimeoutException("The desktop window did not open.");
            }
        }

        public DesktopForm Form { get; private set; }

        public bool Closed
        {
            // Gives true once Application.Run has returned and the thread has ended, waiting up to
            // ten seconds.
            get { return thread.Join(TimeSpan.FromSeconds(10)); }
        }

        /// <summary>Waits for a dialog of the type to open over the window.</summary>
        public T WaitForDialog<T>() where T : Form
        {
            T dialog = null;
            WaitFor(() => (dialog = Application.OpenForms.OfType<T>().FirstOrDefault()) != null, typeof(T).Name);
            return dialog;
        }

        /// <summary>Waits until the condition, checked on the window's thread, holds.</summary>
        public void WaitFor(Func<bool> condition, string what)
        {
            // 200 tries at 100 ms apart give about 20 seconds before the timeout.
            for (int i = 0; i < 200; i++)
            {
                // Invoke runs the condition on the window's thread and returns its result as
                // object.
                if ((bool)Form.Invoke(condition))
                {
                    return;
                }
                Thread.Sleep(100);
            }
            // The timeout message lists every open form as "Type:Text" to show what was on screen
            // instead.
            string open = (string)Form.Invoke(new Func<string>(() => string.Join(", ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + ":" + f.Text))));
            throw new TimeoutException("Waited in vain for " + what + "; open: " + open);
        }

        public void Dispose()
        {
            // The form is closed only while the thread runs and the form still exists. BeginInvoke
            // queues the close on the form's thread without waiting.
            if (thread.IsAlive && !Form.IsDisposed)
            {
                Form.BeginInvoke(new MethodInvoker(Form.Close));
            }
            // The join's result is not checked, so Dispose returns after at most ten seconds
            // either way.
            thread.Join(TimeSpan.FromSeconds(10));
        }
    }
}
