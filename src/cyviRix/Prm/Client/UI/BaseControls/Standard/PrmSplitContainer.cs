/*
 * Keeps a WinForms SplitContainer's splitter distance in FormConfiguration.xml in the user's
 * personal storage, stored as a "splitterDistance" setting under a name the caller chooses.
 * SaveConfiguration writes the setting and LoadConfiguration reads it back, so both must be called
 * with the same name. The animation, border and style properties only hold values; nothing here
 * reads them.
 */
using System.Windows.Forms;
using cyviRix.Framework.Util;
using cyviRix.Framework.Xml;

namespace cyviRix.Prm.Client.UI.BaseControls.Standard
{
    /// <summary>
    /// The client's split container. Its splitter position is saved in the user's storage; the
    /// animation settings are kept (it moves without animation).
    /// </summary>
    public class PrmSplitContainer : SplitContainer
    {
        private const string ConfigurationFile = "FormConfiguration.xml";

        public int AnimationDelay { get; set; }

        public int AnimationStep { get; set; }

        public Border3DStyle BorderStyle3D { get; set; }

        public bool ExpandParentForm { get; set; }

        public bool UseAnimations { get; set; }

        public PrmSplitter.VisualStyles VisualStyle { get; set; }

        /// <summary>Shows the second panel alone.</summary>
        public void HideSplitter()
        {
            Panel1Collapsed = true;
        }

        public void LoadConfiguration(string name)
        {
            string distance = PersonalStorageLib.OpenXml(ConfigurationFile).GetSetting(name, "splitterDistance");
            // With no stored value the designer's distance stays; stored text that is not an
            // integer makes int.Parse throw a FormatException.
            if (!string.IsNullOrEmpty(distance))
            {
                SplitterDistance = int.Parse(distance);
            }
        }

        public void SaveConfiguration(string name)
        {
            XmlDoc doc = PersonalStorageLib.OpenXml(ConfigurationFile);
            // A file with no root yet, as on the first save, gets a "root" element so SetSetting
            // has a node to write into.
            if (doc.GetRootNode() == null)
            {
                doc.Create("root");
            }
            doc.SetSetting(name, "splitterDistance", SplitterDistance.ToString());
            PersonalStorageLib.SaveXml(ConfigurationFile, doc);
        }
    }
}
