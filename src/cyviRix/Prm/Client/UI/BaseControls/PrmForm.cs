using System;
using System.Threading;
using System.Windows.Forms;
using cyviRix.Framework.Util;
using cyviRix.Framework.Xml;
using cyviRix.Prm.Client.Data;
using Framework.Activation;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>
    /// The base of the client's forms: a tool strip container (with the status strip in its
    /// bottom panel) and the layout each form saves for the user. It counts the forms alive, for
    /// the resource statistics.
    /// </summary>
    public class PrmForm : Form
    {
        private const string ConfigurationFile = "FormConfiguration.xml";

        protected PrmToolStripContainer toolStripContainer;

        protected StatusStrip statusStrip;

        protected ToolStripStatusLabel statusLabelText;

        private string formSwitchName;

        public PrmForm()
        {
            ResourceTracker.Add();
            statusLabelText = new ToolStripStatusLabel { Name = "statusLabelText", Spring = true, TextAlign = System.Drawing.ContentAlignment.MiddleLeft };
            statusStrip = new StatusStrip { Name = "statusStrip", Dock = DockStyle.None };
            statusStrip.Items.Add(statusLabelText);
            toolStripContainer = new PrmToolStripContainer { Name = "toolStripContainer", Dock = DockStyle.Fill };
            toolStripContainer.BottomToolStripPanel.Controls.Add(statusStrip);
            Controls.Add(toolStripContainer);
        }

        /// <summary>The form's tool strip container; its content panel holds the form's controls.</summary>
        public PrmToolStripContainer ToolStripContainer
        {
            get { return toolStripContainer; }
        }

        /// <summary>Adds <paramref name="ok"/> and a Cancel button at the bottom of the content panel, answering Enter and Escape.</summary>
        protected void AddOKCancel(Button ok)
        {
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            ToolStripContainer.ContentPanel.Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>The name the form goes by among the open windows; a desktop window (IMainForm) shows it as its title too.</summary>
        public string FormSwitchName
        {
            get { return formSwitchName; }
            set
            {
                formSwitchName = value;
                // Other forms keep their own title (the schedule's names its date and calendars, not its address).
                if (!(this is Interfaces.IMainForm))
                {
                    return;
                }
                // Set from another form's thread, the title is changed on this form's own thread.
                if (InvokeRequired)
                {
                    BeginInvoke(new MethodInvoker(() => Text = value));
                }
                else
                {
                    Text = value;
                }
            }
        }

        /// <summary>Loads the help engine; this fragment holds no help, so there is nothing to load.</summary>
        public static void LoadHelp()
        {
        }

        /// <summary>
        /// Creates the form named <paramref name="typeName"/> (constructor arguments: none for
        /// null, the array's items, or the one object) on a thread of its own, runs its message
        /// loop there, and returns it once it is shown.
        /// </summary>
        public static Form ReturnStartThreadedForm(string typeName, object args)
        {
            Type formType = TypeResolver.GetTypeWithPartialName(typeName, false);
            if (formType == null)
            {
                throw new TypeLoadException("The form type '" + typeName + "' could not be found.");
            }
            return ReturnStartThreadedForm(formType, args);
        }

        public static Form ReturnStartThreadedForm(Type formType, object args)
        {
            object[] arguments = args == null ? new object[0] : args as object[] ?? new[] { args };
            Form form = null;
            Exception error = null;
            var loaded = new ManualResetEvent(false);
            var thread = new Thread(() =>
            {
                try
                {
                    form = (Form)Activator.CreateInstance(formType, arguments);
                }
                catch (System.Reflection.TargetInvocationException ex)
                {
                    error = ex.InnerException;
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                if (error != null)
                {
                    loaded.Set();
                    return;
                }
                form.Shown += (sender, e) => loaded.Set();
                Application.Run(form);
            });
            // The threads end with the program: closing the main window ends them all.
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            loaded.WaitOne();
            if (error != null)
            {
                throw error;
            }
            return form;
        }

        /// <summary>Starts the form named <paramref name="typeName"/> with these constructor arguments on a thread of its own.</summary>
        public static void StartThreadedForm(string typeName, params object[] args)
        {
            ReturnStartThreadedForm(typeName, args);
        }

        /// <summary>Restores the form's position and size saved under <paramref name="name"/>.</summary>
        public virtual void LoadConfiguration(string name)
        {
            string bounds = PersonalStorageLib.OpenXml(ConfigurationFile).GetSetting(name, "bounds");
            if (!string.IsNullOrEmpty(bounds))
            {
                Bounds = (System.Drawing.Rectangle)new System.Drawing.RectangleConverter().ConvertFromInvariantString(bounds);
            }
        }

        /// <summary>Saves the form's position and size under <paramref name="name"/> in the user's storage.</summary>
        public virtual void SaveConfiguration(string name)
        {
            XmlDoc doc = PersonalStorageLib.OpenXml(ConfigurationFile);
            if (doc.GetRootNode() == null)
            {
                doc.Create("root");
            }
            doc.SetSetting(name, "bounds", new System.Drawing.RectangleConverter().ConvertToInvariantString(WindowState == FormWindowState.Normal ? Bounds : RestoreBounds));
            PersonalStorageLib.SaveXml(ConfigurationFile, doc);
        }

        /// <summary>The topic the help opens on for this form.</summary>
        protected virtual string GetHelpTopic()
        {
            return Text;
        }

        /// <summary>Layouts are kept per user, so they are restored and saved while a user is logged in.</summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!DesignMode && PrmApplication.ApplicationContext.CurrentUser != null)
            {
                LoadConfiguration(Name);
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (!e.Cancel && PrmApplication.ApplicationContext.CurrentUser != null)
            {
                SaveConfiguration(Name);
            }
        }

        /// <summary>A control put on the form itself, not in the container, is shown above the container.</summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control != toolStripContainer && toolStripContainer != null)
            {
                toolStripContainer.SendToBack();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !IsDisposed)
            {
                ResourceTracker.Remove();
            }
            base.Dispose(disposing);
        }

        /// <summary>Starts the form of <paramref name="formType"/> with these constructor arguments on a thread of its own, without waiting for it.</summary>
        public static System.Threading.Tasks.Task StartThreadedFormAsync(Type formType, params object[] args)
        {
            return System.Threading.Tasks.Task.Run(() => ReturnStartThreadedForm(formType, args));
        }

        /// <summary>The number of client forms created and not yet disposed.</summary>
        public static class ResourceTracker
        {
            private static int resourceCount;

            public static int ResourceCount
            {
                get { return resourceCount; }
            }

            internal static void Add()
            {
                Interlocked.Increment(ref resourceCount);
            }

            internal static void Remove()
            {
                Interlocked.Decrement(ref resourceCount);
            }
        }

        /// <summary>The active client form (the foreground window), or null when it is none of the client's forms.</summary>
        public static new PrmForm ActiveForm
        {
            get { return Form.ActiveForm as PrmForm; }
        }

        /// <summary>
        /// Creates a <see cref="FormAsync"/> showing a new control of <paramref name="controlType"/>
        /// (working in <paramref name="objectContext"/> when given) on a thread of its own; the
        /// form is shown once the caller, having set the control up, sets <paramref name="loaded"/>.
        /// </summary>
        public static FormAsync StartThreadedFormAsync(Type controlType, out EventWaitHandle loaded, Neo.Core.ObjectContext objectContext = null)
        {
            var show = new ManualResetEvent(false);
            var created = new ManualResetEvent(false);
            FormAsync form = null;
            Exception error = null;
            var thread = new Thread(() =>
            {
                try
                {
                    var control = (Control)Activator.CreateInstance(controlType);
                    if (objectContext != null && control is PrmDOUserControl)
                    {
                        ((PrmDOUserControl)control).ObjectContext = objectContext;
                    }
                    form = new FormAsync(control);
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                created.Set();
                if (error == null)
                {
                    show.WaitOne();
                    Application.Run(form);
                }
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            created.WaitOne();
            if (error != null)
            {
                throw error;
            }
            loaded = show;
            return form;
        }
    }
}
