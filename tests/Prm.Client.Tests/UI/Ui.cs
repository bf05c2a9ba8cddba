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

        /// <summary>
        /// Closes a form that runs on a UI thread of its own and waits for that thread to end: until
        /// then it reads X events, and Mono can hand it one that another window waits for.
        /// </summary>
        public static void CloseThreaded(Form form)
        {
            Thread thread = null;
            try
            {
                thread = On(form, () => Thread.CurrentThread);
            }
            catch (ObjectDisposedException)
            {
            }
            catch (InvalidOperationException)
            {
            }
            Close(form);
            WaitUntil(() => form.IsDisposed);
            thread?.Join(10000);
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
