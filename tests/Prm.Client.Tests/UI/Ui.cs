using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Prm.Client.Tests.UI
{
    /// <summary>Runs code on a form's own UI thread, finds controls, and answers message boxes.</summary>
    internal static class Ui
    {
        public static T On<T>(Control control, Func<T> func)
        {
            return (T)control.Invoke(func);
        }

        public static void On(Control control, Action action)
        {
            control.Invoke(action);
        }

        /// <summary>The first control of type T under <paramref name="root"/> (depth first), or null.</summary>
        public static T Find<T>(Control root) where T : Control
        {
            foreach (Control child in root.Controls)
            {
                T found = child as T ?? Find<T>(child);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public static void WaitUntil(Func<bool> condition)
        {
            bool done = Holds(condition);
            for (int i = 0; i < 200 && !done; i++)
            {
                Thread.Sleep(50);
                done = Holds(condition);
            }
            if (!done)
            {
                throw new TimeoutException("The window did not get there in 10 seconds.");
            }
        }

        /// <summary>The condition; false while a UI thread changes the list it reads (Application.OpenForms), so it is asked again.</summary>
        private static bool Holds(Func<bool> condition)
        {
            try
            {
                return condition();
            }
            catch (InvalidOperationException ex) when (ex.Message.StartsWith("Collection was modified"))
            {
                return false;
            }
        }

        /// <summary>Clicks <paramref name="button"/> ("Yes", "No", "OK") in the message box open over <paramref name="owner"/>'s thread.</summary>
        public static void Answer(Control owner, string button)
        {
            try
            {
                WaitUntil(() => On(owner, () =>
                {
                    Button target = Application.OpenForms.Cast<Form>().Where(f => f.Modal)
                        .SelectMany(f => f.Controls.OfType<Button>())
                        .FirstOrDefault(b => b.Text.Replace("&", "") == button);
                    target?.PerformClick();
                    return target != null;
                }));
            }
            catch (TimeoutException)
            {
                throw new TimeoutException(On(owner, () => string.Join("; ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + " modal=" + f.Modal + " [" + string.Join(",", f.Controls.Cast<Control>().Select(c => c.GetType().Name + ":" + c.Text)) + "]"))));
            }
        }

        /// <summary>The UI thread a form runs on, with a control there that can wake its message loop.</summary>
        public sealed class FormThread
        {
            public Thread Thread;
            public Control Waker;

            /// <summary>
            /// Waits for the thread to end once its form is closed: until then it reads X events, and
            /// Mono can hand it one that another window waits for. A loop that missed the quit of its
            /// closed form (Mono loses it now and then) ends at its next message.
            /// </summary>
            public void WaitForEnd()
            {
                for (int i = 0; i < 100 && !Thread.Join(100); i++)
                {
                    try
                    {
                        Waker.BeginInvoke(new MethodInvoker(() => { }));
                    }
                    catch (InvalidOperationException)
                    {
                    }
                }
            }
        }

        public static FormThread ThreadOf(Form form)
        {
            return On(form, () =>
            {
                var waker = new Control();
                waker.CreateControl();
                return new FormThread { Thread = Thread.CurrentThread, Waker = waker };
            });
        }

        /// <summary>Closes a form that runs on a UI thread of its own and waits for that thread to end.</summary>
        public static void CloseThreaded(Form form)
        {
            FormThread thread = null;
            try
            {
                thread = ThreadOf(form);
            }
            catch (ObjectDisposedException)
            {
            }
            catch (InvalidOperationException)
            {
            }
            Close(form);
            WaitUntil(() => form.IsDisposed);
            thread?.WaitForEnd();
        }

        /// <summary>Closes the form on its own thread, unless it is gone already.</summary>
        public static void Close(Form form)
        {
            if (form != null && !form.IsDisposed)
            {
                try
                {
                    form.BeginInvoke(new MethodInvoker(form.Close));
                }
                catch (ObjectDisposedException)
                {
                }
                catch (InvalidOperationException)
                {
                }
            }
        }
    }
}
