// Stand-in for Crownwood DotNetMagic (third-party; no package registry here serves it).
// This is NOT the real library: a small working replacement written only from the calls in src/
// (src/cyviRix/Prm/Client/Web/External/Scheduler/Schedule.cs).
using System.Windows.Forms;

namespace Crownwood.DotNetMagic.Docking
{
    /// <summary>
    /// A control docked by a DockingManager. Visible stays true while the content is auto-hidden
    /// (collapsed); the control itself is shown only when the content is visible and not auto-hidden.
    /// </summary>
    public class Content
    {
        internal Content(Control control, string title, State state)
        {
            Control = control;
            Title = title;
            State = state;
        }

        public bool Visible { get; internal set; }

        internal bool AutoHidden { get; set; }

        internal Control Control { get; }

        internal string Title { get; }

        internal State State { get; set; }

        /// <summary>Docks and shows or hides the control as the state says.</summary>
        internal void Apply()
        {
            Control.Dock = State == State.DockTop ? DockStyle.Top : DockStyle.Left;
            Control.Visible = Visible && !AutoHidden;
        }
    }
}
