// Stand-in for Crownwood DotNetMagic (third-party; no package registry here serves it).
// This is NOT the real library: a small working replacement written only from the calls in src/
// (src/cyviRix/Prm/Client/Web/External/Checkout.cs, Patient.cs, Scheduler/Schedule.cs).
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace Crownwood.DotNetMagic.Docking
{
    /// <summary>
    /// Docks controls along the edges of a container control. The InnerControl fills what is left:
    /// it is kept first in the container's z-order, so WinForms docking lays it out last.
    /// </summary>
    public class DockingManager
    {
        private readonly Control container;
        private readonly List<Content> contents = new List<Content>();
        private Control innerControl;

        public DockingManager(Control container)
        {
            this.container = container;
        }

        /// <summary>The container's control that the docked contents must not cover (filled into the remaining space).</summary>
        public Control InnerControl
        {
            get { return innerControl; }
            set
            {
                innerControl = value;
                KeepInnerControlInside();
            }
        }

        /// <summary>Docks control in the container at the given edge, visible, and returns its Content.</summary>
        public Content AddControlWithState(Control control, State state, string title)
        {
            var content = new Content(control, title, state) { Visible = true };
            contents.Add(content);
            container.Controls.Add(control);
            content.Apply();
            KeepInnerControlInside();
            return content;
        }

        /// <summary>Shows the content pinned (not auto-hidden); activate also gives its control the focus.</summary>
        public void ShowControl(Content content, bool activate)
        {
            content.Visible = true;
            content.AutoHidden = false;
            content.Apply();
            if (activate)
            {
                content.Control.Focus();
            }
        }

        /// <summary>Switches the content between pinned (shown) and auto-hidden (collapsed, still Visible).</summary>
        public void ToggleContentAutoHide(Content content)
        {
            content.AutoHidden = !content.AutoHidden;
            content.Apply();
        }

        /// <summary>
        /// Applies a layout from SaveConfiguration to the contents added so far, matched by title.
        /// Null, empty text and unknown titles change nothing.
        /// </summary>
        public void LoadConfiguration(string configuration)
        {
            if (string.IsNullOrEmpty(configuration))
            {
                return;
            }
            foreach (string line in configuration.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = line.Split('|');
                if (parts.Length != 4)
                {
                    continue;
                }
                Content content = contents.Find(c => c.Title == parts[0]);
                if (content != null)
                {
                    content.State = (State)Enum.Parse(typeof(State), parts[1]);
                    content.Visible = bool.Parse(parts[2]);
                    content.AutoHidden = bool.Parse(parts[3]);
                    content.Apply();
                }
            }
            KeepInnerControlInside();
        }

        /// <summary>The layout of every content, one line each: title|state|visible|autohidden.</summary>
        public string SaveConfiguration()
        {
            var text = new StringBuilder();
            foreach (Content content in contents)
            {
                text.Append(content.Title).Append('|').Append(content.State).Append('|')
                    .Append(content.Visible).Append('|').Append(content.AutoHidden).Append('\n');
            }
            return text.ToString();
        }

        private void KeepInnerControlInside()
        {
            if (innerControl != null && innerControl.Parent == container)
            {
                innerControl.Dock = DockStyle.Fill;
                innerControl.BringToFront();
            }
        }
    }
}
