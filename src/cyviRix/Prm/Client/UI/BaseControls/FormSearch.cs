using System;
using System.Windows.Forms;
using Framework.Activation;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>
    /// A search window around a filter control named by its type, made with the uid of what it
    /// filters by (e.g. a message centre).
    /// </summary>
    public class FormSearch : PrmDOForm
    {
        public FormSearch(string filterControlTypeName, string title, Guid filterUid)
        {
            Name = "FormSearch";
            Text = title;
            Width = 720;
            Height = 480;
            FilterControl = (Control)TypeResolver.CreateInstance(filterControlTypeName, new object[] { filterUid });
            FilterControl.Dock = DockStyle.Fill;
            Controls.Add(FilterControl);
        }

        /// <summary>The filter control shown.</summary>
        public Control FilterControl { get; private set; }
    }
}
