/*
 * Offers a superbill printout on the checkout screen and, when chosen, prints the superbill report
 * once for each superbill of the appointment's first visit. Init must run first, because it stores
 * the context and picks that visit. IsPrintable, Print and CheckedStr all depend on those two
 * fields. HtmlInterface renders the checkbox, and its default state comes from the current user's
 * checkout preferences and the patient's portal access.
 */
using log4net;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.BusinessObject.Interfaces;
using cyviRix.Prm.Client.UI.Print;
using cyviRix.Prm.Client.UI.Report;
using cyviRix.Prm.Client.Interfaces;
using System;
using System.Collections.Specialized;
using System.Windows.Forms;
using cyviRix.Prm.Utilities;
using cyviRix.Prm.Client.Data;

namespace cyviRix.Prm.Client.Web.External
{
    public class SuperbillPrintout : IPrintout
    {
        /// <summary>
        /// Set by Init; it may be null, and IsPrintable then reports false.
        /// </summary>
        private IPrintoutContext context;
        /// <summary>
        /// First visit of the context's appointment, or null when the appointment has no visits.
        /// </summary>
        private Visit visit;

        #region IPrintout Members

        public string Identifier
        {
            get { return "SuperbillPrintout"; }
        }

        public string ShortDescription
        {
            get { return "Superbill"; }
        }

        public string LongDescription
        {
            get { return ""; }
        }

        public string ErrorDescription
        {
            get { return ""; }
        }

        public void Init(IPrintoutContext context)
        {
            this.context = context;
            // Only the first visit is used, even when the appointment has several.
            if (context != null && context.PatientAppointment != null && context.PatientAppointment.VisitAppointment.Count > 0)
                visit = context.PatientAppointment.VisitAppointment[0];
        }

        public void Print(string sHTML)
        {
            try
            {
                // Guards the loop below, which needs a non-null visit, and ends the call silently
                // when the appointment has no superbills.
                if (IsPrintable == false)
                    return;

                foreach (Superbill superbill in visit.SuperbillVisit)
                {
                    // A fresh parameter set is built for each superbill, so every report call
                    // carries only its own SuperbillUid.
                    NameValueCollection parms = new NameValueCollection();
                    // The same patient Uid is sent under three parameter names, while the date
                    // range and VisitUid are sent as null.
                    parms.Add("PatientID", visit.PatientUid.ToString());
                    parms.Add("PatientIDUid", visit.PatientUid.ToString());
                    parms.Add("PatientUid", visit.PatientUid.ToString());
                    parms.Add("SuperBill_StartDate", null);
                    parms.Add("SuperBill_EndDate", null);
                    parms.Add("SuperbillUid", superbill.SuperbillUid.ToString());
                    parms.Add("AppointmentUid", visit.AppointmentUid.ToString());
                    parms.Add("VisitUid", null);
                    ClientPrint.PrintReport(null, SystemGuid.ReportSuperbill, parms, false);
                }
            }
            catch (Exception ex)
            {
                // Failures are routed to the application-wide unhandled-exception handler instead
                // of reaching the caller.
                PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex);
            }
        }

        public string HtmlInterface()
        {
            // Produces a checkbox with id "ckSuperbillPrintout" and a label with id
            // "txtSuperbillPrintout", whose default state comes from CheckedStr.
            return "<input id='ck" + Identifier + "' type='checkbox' " + CheckedStr + "/><span class='std' id='txt" + Identifier + "'>&nbsp;" + ShortDescription + "</span>";
        }

        public bool IsPrintable
        {
            get
            {
                // True only when Init found a visit, the context is set, and that visit's
                // appointment has at least one superbill.
                return visit != null && context != null &&
                   visit.Appointment.SuperbillAppointment.Count > 0;
            }
        }

        private bool CheckoutUncheckAll
        {
            get
            {
                return PrmApplication.ApplicationContext.CurrentUser.GetProperty<bool>("CheckoutUncheckAll");
            }
        }

        private bool ActivePortalAccount
        {
            get
            {
                // Looks up the patient's web record; a missing record counts as no portal access.
                PersonWeb personWeb = new PersonWebFactory(context.PatientAppointment.Context).FindObject(context.PatientAppointment.PatientUid);
                return personWeb != null && personWeb.PatientWebAccess;
            }
        }

        private string CheckedStr
        {
            get
            {
                // Because of short-circuit evaluation, the portal lookup runs only when the user
                // has CheckoutUncheckAll set. With that flag set and portal access present, the
                // box starts clear whatever the CheckoutSuperbill preference is.
                if (CheckoutUncheckAll && ActivePortalAccount)
                    return "unchecked";
                else
                {
                    if(!PrmApplication.ApplicationContext.CurrentUser.GetProperty<bool>("CheckoutSuperbill"))
                        return "unchecked";
                    // In HTML only the presence of "checked" ticks the box, so the "unchecked"
                    // text above simply leaves it clear.
                    return "checked";
                }
            }
        }

        #endregion
    }
}
