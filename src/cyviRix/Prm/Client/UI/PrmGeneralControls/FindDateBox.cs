using System;
using System.Windows.Forms;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls
{
    /// <summary>
    /// A date box: the user picks a date (SelectionChanged); the program sets one with DateTimeValue.
    /// </summary>
    public class FindDateBox : DateTimePicker
    {
        private bool setting;

        public FindDateBox()
        {
            Format = DateTimePickerFormat.Short;
        }

        /// <summary>Raised when the user picks another date.</summary>
        public event EventHandler SelectionChanged;

        /// <summary>The date shown; setting it raises no SelectionChanged.</summary>
        public DateTime DateTimeValue
        {
            get { return Value; }
            set
            {
                setting = true;
                Value = value;
                setting = false;
            }
        }

        protected override void OnValueChanged(EventArgs eventargs)
        {
            base.OnValueChanged(eventargs);
            if (!setting)
            {
                SelectionChanged?.Invoke(this, eventargs);
            }
        }
    }
}
