using System;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Docking;
using cyviRix.Framework.Util;
using cyviRix.Framework.Xml;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.BaseControls;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.Edit.GraphicNote
{
    /// <summary>
    /// A slider docked on a form that lists the graphic notes (drawings over a picture) kept for an
    /// item, a patient for example; a View menu item shows and hides it.
    /// </summary>
    public class ControlSelectGraphicNote : UserControl
    {
        private const string Title = "Graphic Notes";
        private readonly ListBox list = new ListBox { Name = "list", Dock = DockStyle.Fill };
        private ToolStripMenuItem menuItem;
        private Content content;
        private ObjectContext context;
        private Guid contextUid;

        public ControlSelectGraphicNote()
        {
            Controls.Add(list);
        }

        /// <summary>True when notes cannot be added or changed from the slider.</summary>
        public bool ReadOnly { get; set; }

        /// <summary>Docks the slider on the form and adds its item to the menu.</summary>
        public void AttachSliderToForm(PrmDOForm form, PrmToolStripMenuItem menu)
        {
            content = form.ToolStripContainer.DockingManager.AddControlWithState(this, State.DockLeft, Title);
            menuItem = new ToolStripMenuItem(Title) { Checked = true, CheckOnClick = true };
            menuItem.CheckedChanged += (sender, e) => Visible = menuItem.Checked;
            menu.DropDownItems.Add(menuItem);
        }

        /// <summary>Takes the slider's menu item away; the slider goes with the form.</summary>
        public void RemoveSliderFromForm(PrmDOForm form)
        {
            menuItem?.Owner?.Items.Remove(menuItem);
        }

        /// <summary>Shows or hides the slider as saved for the form named <paramref name="name"/>.</summary>
        public void LoadConfiguration(string name)
        {
            string visible = PersonalStorageLib.OpenXml("FormConfiguration.xml").GetSetting(name, "graphicnotes");
            if (!string.IsNullOrEmpty(visible) && menuItem != null)
            {
                menuItem.Checked = bool.Parse(visible);
            }
        }

        /// <summary>Saves whether the slider is shown, for the form named <paramref name="name"/>.</summary>
        public void SaveConfiguration(string name)
        {
            XmlDoc doc = PersonalStorageLib.OpenXml("FormConfiguration.xml");
            if (doc.GetRootNode() == null)
            {
                doc.Create("root");
            }
            doc.SetSetting(name, "graphicnotes", (menuItem == null || menuItem.Checked).ToString());
            PersonalStorageLib.SaveXml("FormConfiguration.xml", doc);
        }

        /// <summary>The item whose notes are listed: its context, its kind and its uid.</summary>
        public void InitData(IObjectContextAsync objectContext, UDFAttachmentGroup.AttachmentContextTypes contextType, Guid uid)
        {
            context = (ObjectContext)objectContext;
            contextUid = uid;
        }

        /// <summary>Lists the item's graphic notes (its attachments drawn over a graphic note).</summary>
        public void LoadDataAndUI()
        {
            list.Items.Clear();
            foreach (Attachment attachment in new AttachmentFactory(context).Find("AttachmentGroupUid = {0}", contextUid).Where(a => a.GraphicNoteUid != Guid.Empty))
            {
                list.Items.Add(attachment.FileName);
            }
        }

        /// <summary>Lists the notes again.</summary>
        public override void Refresh()
        {
            if (context != null)
            {
                LoadDataAndUI();
            }
            base.Refresh();
        }
    }
}
