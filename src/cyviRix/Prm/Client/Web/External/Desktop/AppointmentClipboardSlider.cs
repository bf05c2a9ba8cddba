/*
 * Acts as an external handler that lets a page read the sort settings of the appointment clipboard
 * slider it sits in. The constructor finds that slider among the parent control's ancestors and
 * keeps it, the properties read its sort orderings, and Dispose drops the reference.
 */
using Neo.Core;

using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Edit.Scheduler;
using cyviRix.Prm.Client.UtilityLibrary;

namespace cyviRix.Prm.Client.Web.External.Desktop
{
   // used by AppointmentClipboardSlider.htm
   public class AppointmentClipboardSlider : ExternalHandler
   {
      /// <summary>
      /// Set once in the constructor and cleared in Dispose; the properties read it without a null
      /// check, so they need it set.
      /// </summary>
      ControlSliderAppointmentClipboard _controlSliderAppointmentClipboard = null;

      public AppointmentClipboardSlider(PrmDOForm parentForm, System.Windows.Forms.UserControl parentControl)
         : base(parentForm, parentControl)
      {
         // grab the parent slider control
         _controlSliderAppointmentClipboard = Uty.GetParentControl<ControlSliderAppointmentClipboard>(parentControl);
      }

      public override void Dispose()
      {
         _controlSliderAppointmentClipboard = null;
         base.Dispose();
      }

      // data property that determines whether to show disabled items or not
      public bool ShowInactiveItems
      {
         get
         {
            // Always true, whatever the slider's state.
            return true;
         }
      }

      public PropertyComparer[] SortOrderings
      {
         get
         {
            return _controlSliderAppointmentClipboard.SortOrderings;
         }
      }

      public bool IsSortDirectionAscending
      {
         get
         {
            // Only the first ordering decides the direction; an empty SortOrderings array would
            // throw here.
            SortDirection sort = _controlSliderAppointmentClipboard.SortOrderings[0].Direction;
            // Any direction other than Ascending counts as descending.
            if (sort != SortDirection.Ascending)
            {
               return false;
            }
            return true;
         }
      }
   }
}
