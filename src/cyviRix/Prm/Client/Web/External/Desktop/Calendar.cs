using System;
using System.Windows.Forms;
using cyviRix.Prm.Client.UI.BaseControls;
using Neo.Framework;
using cyviRix.Prm.Client.UI.Desktop;

namespace cyviRix.Prm.Client.Web.External.Desktop
{
	/// <summary>
	/// Exposes the selected date and the sort order of the enclosing ControlDesktopCalendar to the
	/// page script.
	/// </summary>
	public class Calendar : ExternalHandler
	{
		private ControlDesktopCalendar _controlCalendar;
		
		/// <summary>
		/// This throws if no ControlDesktopCalendar encloses parentControl, because the result is
		/// used right away.
		/// </summary>
		public Calendar(PrmDOForm parentForm, UserControl parentControl) :
			base(parentForm, parentControl)
		{
			// Grab the parent.
			_controlCalendar = ControlUtility.FindParentControl<ControlDesktopCalendar>(parentControl);

			// Change the state of the sync outlook button.
            _controlCalendar.ChangeState_buttonSyncOutlook();
		}

		public override void Dispose()
		{
			// Prevent a memory leak. Clear the pointer. Do not dispose the pointer
			// as it was not created by us.
			_controlCalendar = null;
			base.Dispose();
		}

		public string CalendarDT
		{
			// The "d" format is the current culture's short date pattern, so the text the page
			// receives depends on the user's locale.
			get {return _controlCalendar.SelectedDate.ToString("d");}
		}

		public string DayOfWeek
		{
			get {return _controlCalendar.SelectedDate.DayOfWeek.ToString();}
		}

		public bool IsSortDirectionAscending
		{
			get {return _controlCalendar.IsSortDirectionAscending;}
		}
	}
}
