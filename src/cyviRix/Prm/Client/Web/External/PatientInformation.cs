/*
 * Builds an HTML summary of one patient for display in an embedded browser, and opens the patient
 * editor or the HIE partner views. The public GetHTML reads a patient id and optional account,
 * visit or appointment ids from a query string. It loads the patient and picks one account through
 * an object context, then passes both to the protected GetHTML. That overload writes a two-column
 * table, adding a row only for data that is present, and calls OutputAppointment and
 * OutputHIELinks along the way. OpenPatient, OpenCommonWell and OpenSurescripts each turn an id
 * into a Guid and show their view over parentForm.
 */
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;

using Neo.Core;
using cyviRix.Prm.WebBrowser;
using cyviRix.Prm.Client.UI.Mobile.RoutingClasses.CommonWell;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.BusinessObject.Interfaces;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Framework.Xml;
using cyviRix.Prm.Client.UI.Demographics;
using cyviRix.Prm.Client.Data;
using FrameworkBO.Util.IntegrationPartners.Common;
using cyviRix.Prm.Client.UI.Mobile.RoutingClasses.Surescripts;

namespace cyviRix.Prm.Client.Web.External
{
    /// <summary>
    /// Renders the patient summary and opens the related views, using the parent form and control
    /// it is given.
    /// </summary>
    public class PatientInformation : ExternalHandler
    {
        #region "Constructor"
        /// <summary>
        /// Set only when the parent control is a PrmWebBrowser; the public GetHTML reuses this
        /// browser's ObjectContext when it has one.
        /// </summary>
        protected PrmWebBrowser browser;
        string bgcolor = UIStandard.WebBackgroudColorTag;

        /// <summary>
        /// When no form is passed, the form is read from the control's Tag. The cast means that Tag
        /// must hold a PrmDOForm, or nothing at all.
        /// </summary>
        public PatientInformation(PrmDOForm parentForm, UserControl parentControl)
            : base(parentForm, parentControl)
        {
            if (parentControl is PrmWebBrowser)
            {
                this.browser = (PrmWebBrowser)parentControl;
            }
            if (parentForm == null)
            {
                this.parentForm = (PrmDOForm)parentControl.Tag;
            }
        }
        #endregion
        #region "Public Methods"
        /// <summary>
        /// Returns either the summary HTML or, when PatientUid is absent or empty, a short plain
        /// message. Each id that is present must be a valid Guid string, because new Guid throws
        /// FormatException otherwise and nothing here catches it.
        /// </summary>
        public string GetHTML(string querystring)
        {
            URLQueryString query = new URLQueryString(querystring);

            string patientUid = query.Parameters["PatientUid"];

            if (string.IsNullOrEmpty(patientUid)) return "Could not locate the patientUid";

            string appointmentUid = query.Parameters["AppointmentUid"];
            string visitUid = query.Parameters["VisitUid"];
            string accountUid = query.Parameters["AccountUid"];
            // Records whether the context was created here, so the finally block disposes only a
            // context this method owns and never the browser's.
            bool disposeContext = false;
            ObjectContext context = null;
            try
            {
                // The browser's context comes first, so the fetched objects share whatever that
                // context already holds; a fresh default context is the fallback.
                if (browser != null)
                    context = browser.ObjectContext;
                if (context == null)
                {
                    context = PrmApplication.ApplicationContext.CreateDefaultObjectContext();
                    disposeContext = true;
                }

                // Loads the patient through the "LoadPatientInformation" graph. The protected
                // GetHTML later uses patient.Context for the contacts and visits lookups, so those
                // run against this same context.
                var patient = context.FetchObjectGraph<cyviRix.Prm.BusinessObject.Patient>("LoadPatientInformation", new Guid(patientUid));
                Account account = null;

                // The account is resolved in priority order: an explicit AccountUid first, then
                // the visit's account, then the appointment's account.
                if (!string.IsNullOrEmpty(accountUid))
                {
                    account = (Account)context.GetObjectFromTable("Account", new Guid(accountUid), null, ObjectContext.LoadRules.ReadThrough | ObjectContext.LoadRules.UseCache);
                }

                // Because this is an if/else-if, a non-empty VisitUid stops the appointment branch
                // from running. That holds even when the visit is not found or has no account, so
                // AppointmentUid is consulted only when VisitUid is empty.
                if (account == null && !string.IsNullOrEmpty(visitUid))
                {
                    Visit visit = (Visit)context.GetObjectFromTable("Visit", new Guid(visitUid), null, ObjectContext.LoadRules.ReadThrough | ObjectContext.LoadRules.UseCache);

                    if (visit != null)
                    {
                        account = visit.Account;
                    }
                }
                else if (account == null && !string.IsNullOrEmpty(appointmentUid))
                {
                    cyviRix.Prm.BusinessObject.Appointment appointment = (cyviRix.Prm.BusinessObject.Appointment)context.GetObjectFromTable("Appointment", new Guid(appointmentUid), null, ObjectContext.LoadRules.ReadThrough | ObjectContext.LoadRules.UseCache);

                    if (appointment != null)
                    {
                        account = appointment.Account;
                    }
                }

                // The account may still be null here, and the protected GetHTML treats that as "no
                // account": it omits the responsible-party rows and looks up insurance with
                // Guid.Empty.
                return this.GetHTML(patient, account);
            }
            finally
            {
                if (disposeContext && context != null)
                    context.Dispose();
            }
        }

        /// <summary>
        /// Does nothing when PatientUid is missing or empty. It passes the current user's uid to
        /// CommonWellUtil.OpenCommonWell along with the patient Guid.
        /// </summary>
        public void OpenCommonWell(string querystring)
        {
            URLQueryString query = new URLQueryString(querystring);

            string patientUid = query.Parameters["PatientUid"];

            if (string.IsNullOrEmpty(patientUid)) return;

            var patientUidGuid = new Guid(patientUid);

            CommonWellUtil.OpenCommonWell(parentForm, patientUidGuid, new Guid?(PrmApplication.ApplicationContext.CurrentUser.CurrentUserUid));
        }

        /// <summary>
        /// Same id handling as OpenCommonWell, but the third argument to OpenSurescriptsNRLE is
        /// Guid.Empty rather than a user uid.
        /// </summary>
        public void OpenSurescripts(string querystring)
        {
            URLQueryString query = new URLQueryString(querystring);

            string patientUid = query.Parameters["PatientUid"];

            if (string.IsNullOrEmpty(patientUid)) return;

            var patientUidGuid = new Guid(patientUid);

            SurescriptsRLE.OpenSurescriptsNRLE(parentForm, patientUidGuid, Guid.Empty);
        }

        /// <summary>
        /// The Guid.Parse call sits outside the try block, so a malformed id throws straight to the
        /// caller instead of going through RaiseUnhandledException. Errors raised while loading or
        /// showing the dialog are reported and then swallowed.
        /// </summary>
        public void OpenPatient(string patientid)
        {
            Guid patientUid = Guid.Parse(patientid);
            try
            {
                // The PrmCursor lives for the whole load and the modal dialog, and its using block
                // ends it even when an exception is thrown.
                using (new PrmCursor(this.ParentForm))
                {
                    using (ObjectContext context = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
                    {
                        // Loads the patient with @useCache set to 0 into the same context that is
                        // then handed to ControlEditPatient.ShowDialog. The context is disposed
                        // only after the dialog returns.
                        cyviRix.Prm.BusinessObject.Patient patient = context.GetObject<cyviRix.Prm.BusinessObject.Patient>("LoadPatient", new object[] { "@guid", patientUid, "@useCache", 0 });
                        ControlEditPatient.ShowDialog(this.ParentForm, context, patientUid, false);
                    }
                }
            }
            catch (Exception ex)
            {
                PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex, false);
            }
        }
        #endregion
        #region "Protected Methods"
        /// <summary>
        /// Writes one table of label/value rows in a fixed order. The sections are the patient's
        /// own details, responsible party, employer, service site, contacts, insurance, pharmacies,
        /// appointments, visits and HIE links, and a section is skipped when its data is absent.
        /// Free text is passed through WebUtility.HtmlEncode, while ids, dates and fixed words are
        /// written as they are.
        /// </summary>
        protected string GetHTML(cyviRix.Prm.BusinessObject.Patient patient, Account account)
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendLine("<table border='0' width='100%'>");
            builder.AppendLine("<tr class='smallHeader'>");
            builder.AppendLine("<td>Patient:</td>");
            // The name links to openPatient with PersonUid as its argument; only the display name
            // is HTML-encoded.
            builder.AppendFormat("<td><a onclick=\"openPatient('{0}')\" href=\"javascript:void(0)\">{1}</a></td>", patient.PersonUid, WebUtility.HtmlEncode(patient.Person.FullName)).AppendLine();
            builder.AppendLine("</tr>");

            if (patient.Person.Birthdate.HasValue)
            {
                builder.AppendLine("<tr class='smallHeader'>");
                builder.AppendLine("<td>Birthdate:</td>");
                builder.Append("<td>").Append(patient.Person.Birthdate.ToShortDateString()).AppendLine("</td>");
                builder.AppendLine("</tr>");
            }

            if (patient.Person.Address1.IsComplete)
            {
                builder.AppendLine("<tr class='smallHeader'>");
                builder.AppendLine("<td valign='top'>Address:</td>");
                builder.Append("<td>");
                string addressString = patient.Person.Address1.AddressString + " " + patient.Person.Address1.CityStateZipString;
                // The address is first escaped for the URL with Uri.EscapeDataString, so "12 Main
                // St" becomes "12%20Main%20St". It is then HTML-encoded because it sits inside an
                // attribute value. The visible text below is encoded separately, with a <br>
                // between the street and city lines.
                builder.Append("<a target=\"_blank\" href=\"http://maps.google.com/maps?f=q&hl=en&geocode=&time=&date=&ttype=&q=").Append(WebUtility.HtmlEncode(Uri.EscapeDataString(addressString))).Append("&ie=UTF8&t=m\">");
                builder.Append(WebUtility.HtmlEncode(patient.Person.Address1.AddressString)).Append("<br>").Append(WebUtility.HtmlEncode(patient.Person.Address1.CityStateZipString));
                builder.Append("</a>");
                builder.AppendLine("</td>");
                builder.AppendLine("</tr>");
            }

            // Phone1 to Phone4 are each checked on their own. Every complete number gets its own
            // row labelled "Phone:", so there are zero to four phone rows.
            if (patient.Person.Phone1.IsComplete)
            {
                builder.AppendLine("<tr class='smallHeader'>");
                builder.AppendLine("<td>Phone:</td>");
                builder.Append("<td>").Append(WebUtility.HtmlEncode(patient.Person.Phone1.PhoneAndType)).AppendLine("</td>");
                builder.AppendLine("</tr>");
            }

            if (patient.Person.Phone2.IsComplete)
            {
                builder.AppendLine("<tr class='smallHeader'>");
                builder.AppendLine("<td>Phone:</td>");
                builder.Append("<td>").Append(WebUtility.HtmlEncode(patient.Person.Phone2.PhoneAndType)).AppendLine("</td>");
                builder.AppendLine("</tr>");
            }

            if (patient.Person.Phone3.IsComplete)
            {
                builder.AppendLine("<tr class='smallHeader'>");
                builder.AppendLine("<td>Phone:</td>");
                builder.Append("<td>").Append(WebUtility.HtmlEncode(patient.Person.Phone3.PhoneAndType)).AppendLine("</td>");
                builder.AppendLine("</tr>");
            }

            if (patient.Person.Phone4.IsComplete)
            {
                builder.AppendLine("<tr class='smallHeader'>");
                builder.AppendLine("<td>Phone:</td>");
                builder.Append("<td>").Append(WebUtility.HtmlEncode(patient.Person.Phone4.PhoneAndType)).AppendLine("</td>");
                builder.AppendLine("</tr>");
            }

            if (!string.IsNullOrEmpty(patient.Person.Email1))
            {
                builder.AppendLine("<tr class='smallHeader'>");
                builder.AppendLine("<td>");
                builder.Append("Email 1:");
                builder.Append("</td>");
                builder.Append("<td>");
                builder.Append("<a target=\"_blank\" href=\"mailto:").Append(WebUtility.HtmlEncode(patient.Person.Email1)).Append("\">");
                builder.Append(WebUtility.HtmlEncode(patient.Person.Email1));
                builder.Append("</a>");
                builder.AppendLine("</td>");
                builder.AppendLine("</tr>");
            }


            // Responsible-party rows need both a non-null account and a non-empty party name.
            if (account != null && !string.IsNullOrEmpty(account.AccountResponsibleParty.Name))
            {
                builder.Append("<tr class='smallHeader'>");
                builder.Append("<td>Responsible Party:</td>");
                builder.Append("<td>").Append(WebUtility.HtmlEncode(account.AccountResponsibleParty.Name)).Append("</td>");
                builder.Append("</tr>");

                // Corporation details are shown only when the party is linked to a corporation,
                // that is, when CorporationUid is not Guid.Empty. Their labels are indented with
                // non-breaking spaces so they read as sub-rows of the party.
                if (account.AccountResponsibleParty.CorporationUid != Guid.Empty)
                {
                    if (!string.IsNullOrEmpty(account.AccountResponsibleParty.Corporation.PrimaryContact))
                    {
                        builder.Append("<tr class='smallHeader'>");
                        builder.Append("<td>").Append("&nbsp&nbsp").Append("Primary Contact:").Append("</td>");
                        builder.Append("<td>").Append(WebUtility.HtmlEncode(account.AccountResponsibleParty.Corporation.PrimaryContact)).Append("</td>");
                        builder.Append("</tr>");
                    }

                    if (!string.IsNullOrEmpty(account.AccountResponsibleParty.Corporation.SecondaryContact))
                    {
                        builder.Append("<tr class='smallHeader'>");
                        builder.Append("<td>").Append("&nbsp&nbsp").Append("Secondary Contact:").Append("</td>");
                        builder.Append("<td>").Append(WebUtility.HtmlEncode(account.AccountResponsibleParty.Corporation.SecondaryContact)).Append("</td>");
                        builder.Append("</tr>");
                    }

                    if (account.AccountResponsibleParty.Corporation.Phone1.IsComplete)
                    {
                        builder.AppendLine("<tr class='smallHeader'>");
                        builder.AppendLine("<td>&nbsp&nbspPhone:</td>");
                        builder.Append("<td>").Append(WebUtility.HtmlEncode(account.AccountResponsibleParty.Corporation.Phone1.PhoneAndType)).AppendLine("</td>");
                        builder.AppendLine("</tr>");
                    }

                    if (account.AccountResponsibleParty.Corporation.Phone2.IsComplete)
                    {
                        builder.AppendLine("<tr class='smallHeader'>");
                        builder.AppendLine("<td>&nbsp&nbspPhone:</td>");
                        builder.Append("<td>").Append(WebUtility.HtmlEncode(account.AccountResponsibleParty.Corporation.Phone2.PhoneAndType)).AppendLine("</td>");
                        builder.AppendLine("</tr>");
                    }

                    if (account.AccountResponsibleParty.Corporation.Phone3.IsComplete)
                    {
                        builder.AppendLine("<tr class='smallHeader'>");
                        builder.AppendLine("<td>&nbsp&nbspPhone:</td>");
                        builder.Append("<td>").Append(WebUtility.HtmlEncode(account.AccountResponsibleParty.Corporation.Phone3.PhoneAndType)).AppendLine("</td>");
                        builder.AppendLine("</tr>");
                    }

                    if (account.AccountResponsibleParty.Corporation.Phone4.IsComplete)
                    {
                        builder.AppendLine("<tr class='smallHeader'>");
                        builder.AppendLine("<td>&nbsp&nbspPhone:</td>");
                        builder.Append("<td>").Append(WebUtility.HtmlEncode(account.AccountResponsibleParty.Corporation.Phone4.PhoneAndType)).AppendLine("</td>");
                        builder.AppendLine("</tr>");
                    }
                }
            }

            // The employer row is shown whenever a CurrentEmployer object exists; its Corporation
            // is then dereferenced without a further check.
            if (patient.Person.CurrentEmployer != null)
            {
                builder.Append("<tr class='smallHeader'>");
                builder.Append("<td>Current Employer:</td>");
                builder.Append("<td>").Append(WebUtility.HtmlEncode(patient.Person.CurrentEmployer.Corporation.Name)).Append("</td>");
                builder.Append("</tr>");
            }

            // The service-site row is keyed on the uid rather than on the navigation property, so
            // ServiceSite is read only when a site is assigned.
            if (patient.ServiceSiteUid != Guid.Empty)
            {
                builder.Append("<tr class='smallHeader'>");
                builder.Append("<td>Service Site:</td>");
                builder.Append("<td>").Append(WebUtility.HtmlEncode(patient.ServiceSite.Name)).Append("</td>");
                builder.Append("</tr>");
            }

            // Contacts are fetched for this person through the patient's own context and sorted by
            // DisplayOrder in ascending order.
            FetchSpecification spec = new FetchSpecification(typeof(ViewPersonContact));
            spec.Qualifier = Qualifier.Format("PersonUid = {0}", patient.PersonUid);
            spec.SortOrderings = new PropertyComparer[] { new PropertyComparer("DisplayOrder", SortDirection.Ascending) };
            IEntityObjectList<ViewPersonContact> contacts = patient.Context.GetObjects<ViewPersonContact>(spec);
            if (contacts.Count > 0)
            {
                builder.AppendLine("<tr class='smallHeader'>");
                builder.AppendLine("<td>Contacts</td>");
                builder.AppendLine("<td>");
                builder.AppendLine("<table>");
                builder.AppendLine("<tr class='smallHeader'><td>Contact</td><td>Relationship</td><td>Decision</td><td>HIPAA</td></tr>");
                // Rows alternate background colours, beginning with whitesmoke: the first, third
                // and fifth rows are whitesmoke, and the second and fourth are white.
                bool isOdd = true;

                foreach (ViewPersonContact contact in contacts)
                {
                    builder.AppendFormat("<tr class='small' bgcolor='{0}'>", isOdd ? "whitesmoke" : "white").AppendLine();
                    isOdd = !isOdd;
                    builder.AppendFormat("<td>{0}</td>", WebUtility.HtmlEncode(contact.FullName)).AppendLine();
                    builder.AppendFormat("<td>{0}</td>", WebUtility.HtmlEncode(contact.Relationship)).AppendLine();
                    builder.AppendFormat("<td>{0}</td>", contact.AuthorizedToMakeMedicalDecisions ? "Yes" : "No").AppendLine();
                    builder.Append("<td>");
                    // Transform the HIPPA information
                    if (contact.AllowHIPAARelease == ViewPersonContact.AllowHIPAAReleases.None)
                    {
                        builder.Append("NA");
                    }
                    else if (contact.AllowHIPAARelease == ViewPersonContact.AllowHIPAAReleases.All)
                    {
                        builder.Append("All");
                    }
                    else if (contact.AllowHIPAARelease == ViewPersonContact.AllowHIPAAReleases.None2)
                    {
                        builder.Append("None");
                    }
                    else
                    {
                        if (contact.AllowHIPAARelease == ViewPersonContact.AllowHIPAAReleases.Inclusive)
                        {
                            builder.Append("Only ");
                        }
                        else if (contact.AllowHIPAARelease == ViewPersonContact.AllowHIPAAReleases.Exclusive)
                        {
                            builder.Append("Except ");
                        }

                        // HIPAARelease is treated as XML, and an empty value skips the details
                        // entirely. XElement.Parse throws on malformed text, and that exception
                        // leaves this method.
                        XElement xmldata = string.IsNullOrEmpty(contact.HIPAARelease) ? null : XElement.Parse(contact.HIPAARelease);
                        StringBuilder sb = new StringBuilder();

                        if (xmldata != null)
                        {
                            // Descendants() walks every nested element, not just the direct
                            // children. Their Name attributes are joined with ", "; for example,
                            // two children named A and B give "A, B".
                            foreach (XElement element in xmldata.Descendants())
                            {
                                if (sb.Length > 0) sb.Append(", ");
                                sb.Append(WebUtility.HtmlEncode(XUtil.GetAttributeValue<string>(element, "Name", null)));
                            }

                            // For the root, XElement.Value is the concatenated text of all its
                            // descendant text nodes. That text goes on a new line after the names,
                            // or stands alone when there are no names.
                            if (!string.IsNullOrEmpty(xmldata.Value))
                            {
                                if (sb.Length > 0)
                                    sb.AppendLine("<br>");

                                sb.AppendLine(WebUtility.HtmlEncode(xmldata.Value));
                            }
                        }

                        if (sb.Length > 0) builder.Append(sb.ToString());
                    }
                    builder.Append("</td>");
                    builder.AppendLine("</tr>");
                }
                builder.Append("</table>");
                builder.AppendLine("</td>");
                builder.AppendLine("</tr>");
            }

            // When there is no account, Guid.Empty is passed, so the primary-insurance lookup is
            // not tied to any account. The carrier and plan are shown as "Carrier / Plan".
            ViewPrimaryInsurance insurance = patient.GetPrimaryInsurance(account == null ? Guid.Empty : account.AccountUid);
            if (insurance != null)
            {
                builder.AppendLine("<tr class='smallHeader'>");
                builder.AppendLine("<td>Primary Insurance:</td>");
                builder.Append("<td>").Append(WebUtility.HtmlEncode(insurance.InsuranceCarrierName + " / " + insurance.InsurancePlanName)).AppendLine("</td>");
                builder.AppendLine("</tr>");
            }

            // The patient's own pharmacies, in their display order.
            var pharmacies = patient.PatientPharmacyPatient.GetSortedList("DisplayOrder").Select(p => p.Pharmacy);
            foreach (ListPharmacy pharmacy in pharmacies)
            {
                builder.AppendLine("<tr class='smallHeader'>");
                builder.AppendLine("<td>Pharmacy:</td>");
                builder.Append("<td>");
                builder.Append(WebUtility.HtmlEncode(pharmacy.Name)).Append("<br>");
                if (pharmacy.Address != null)
                {
                    // The address is encoded before newlines are swapped for <br>. Encoding leaves
                    // "\n" untouched, and the <br> tags inserted afterwards stay as markup instead
                    // of being encoded.
                    builder.Append(WebUtility.HtmlEncode(pharmacy.Address.ToString()).Replace("\n", "<br>"));
                }
                if (pharmacy.Phone1.IsComplete)
                {
                    builder.Append("<br>" + WebUtility.HtmlEncode(pharmacy.Phone1.PhoneAndType));
                }
                if (pharmacy.Phone2.IsComplete)
                {
                    builder.Append("<br>" + WebUtility.HtmlEncode(pharmacy.Phone2.PhoneAndType));
                }
                if (pharmacy.Phone3.IsComplete)
                {
                    builder.Append("<br>" + WebUtility.HtmlEncode(pharmacy.Phone3.PhoneAndType));
                }
                builder.AppendLine("</td>");
                builder.AppendLine("</tr>");
            }

            // Appointments are split at midnight today (DateTime.Today). Past ones are listed
            // newest first and future ones oldest first. An appointment at 09:00 today is later
            // than midnight, so it appears under Future Appointments; only one at exactly 00:00
            // today counts as a last appointment.
            if (patient.AppointmentPatient.Count > 0)
            {

                // Only the first row of each group carries the label, and later rows get an empty
                // first cell. The flag is reset before the future group so that group gets its own
                // label.
                bool labelWritten = false;
                IEntityObjectList<cyviRix.Prm.BusinessObject.Appointment> lastAppointments = patient.AppointmentPatient.Find("StartDateTime <= {0}", DateTime.Today);
                lastAppointments.Sort(new PropertyComparer("StartDateTime", SortDirection.Descending));
                foreach (cyviRix.Prm.BusinessObject.Appointment appointment in lastAppointments)
                {
                    if (labelWritten)
                    {
                        builder.AppendLine("<tr class='smallHeader'><td></td>");
                    }
                    else
                    {
                        builder.AppendLine("<tr class='smallHeader'><td>Last Appointment:</td>");
                        labelWritten = true;
                    }
                    // Each row is opened here with <tr> and the label cell, and OutputAppointment
                    // writes the value cell and closes the row with </td></tr>. The two sides must
                    // stay paired.
                    this.OutputAppointment(builder, appointment);

                }

                labelWritten = false;
                IEntityObjectList<cyviRix.Prm.BusinessObject.Appointment> nextAppointments = patient.AppointmentPatient.Find("StartDateTime > {0}", DateTime.Today);
                nextAppointments.Sort(new PropertyComparer("StartDateTime", SortDirection.Ascending));
                foreach (cyviRix.Prm.BusinessObject.Appointment appointment in nextAppointments)
                {
                    if (labelWritten)
                    {
                        builder.AppendLine("<tr class='smallHeader'><td></td>");
                    }
                    else
                    {
                        builder.AppendLine("<tr class='smallHeader'><td>Future Appointments:</td>");
                        labelWritten = true;
                    }
                    this.OutputAppointment(builder, appointment);
                }
            }

            // Visits are matched by PatientUid against the patient's PersonUid, read through
            // GetLocalObjects on the patient's context, and sorted by VisitDate with the newest
            // first.
            FetchSpecification<ViewVisit> visitsSpec = new FetchSpecification<ViewVisit>(patient.Context);
            visitsSpec.Qualifier = Qualifier.Format("PatientUid={0}", patient.PersonUid);
            visitsSpec.SortOrderings = new PropertyComparer[] { new PropertyComparer("VisitDate", SortDirection.Descending) };
            IEntityObjectList<ViewVisit> visits = visitsSpec.GetLocalObjects();
            if (visits.Count > 0)
            {
                bool labelWritten = false;
                foreach (ViewVisit visit in visits)
                {
                    if (labelWritten)
                    {
                        builder.AppendLine("<tr class='smallHeader'><td></td>");
                    }
                    else
                    {
                        builder.AppendLine("<tr class='smallHeader'><td>Last EM Visits:</td>");
                        labelWritten = true;
                    }

                    // The day count is today's midnight minus VisitDate, and TotalDays is a
                    // double. A visit dated three days ago at 00:00 prints "3", while one carrying
                    // a time of day prints a fraction such as 2.5.
                    TimeSpan cnt = DateTime.Today.Subtract((DateTime)visit.VisitDate);
                    builder.AppendFormat("<td>{0} - {1} days", visit.VisitDate.ToShortDateString(), cnt.TotalDays);
                    if (!string.IsNullOrEmpty(visit.Provider))
                    {
                        builder.AppendFormat(" ({0})", WebUtility.HtmlEncode(visit.Provider));
                    }
                    builder.AppendLine("</td>");

                    builder.AppendLine("</tr>");
                }
            }

            // The HIE row is written last, before the table closes; OutputHIELinks opens its own
            // context rather than using the patient's.
            OutputHIELinks(builder, patient.PersonUid);

            builder.AppendLine("</table>");
            return builder.ToString();
        }

        /// <summary>
        /// Adds an "Active HIE Partners" row only when at least one of the two partners is active.
        /// Each link additionally needs its own check to pass: WillCommonWellUIOpen or
        /// CheckPatientConsent. The row can therefore end up with an empty value cell.
        /// </summary>
        protected void OutputHIELinks(StringBuilder sb, Guid patientUid)
        {
            // A separate default context is created and disposed here, so partner lookups leave
            // the caller's context untouched.
            using (var context = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
            {
                var hiepartners = IntegrationPartnerUtil.GetActiveHIEPartners(context);

                ListIntegrationPartner commonwellpartner = hiepartners.FirstOrDefault(p => p.IntegrationPartnerUid == SystemGuid.ListIntegrationPartnerCommonWellUid);
                ListIntegrationPartner surescriptspartner = hiepartners.FirstOrDefault(p => p.IntegrationPartnerUid == SystemGuid.ListIntegrationPartnerSureScriptsNRLEUid);

                if (commonwellpartner != null || surescriptspartner != null)
                {
                    sb.AppendLine("<tr class='smallHeader'>");
                    sb.AppendLine("<td>Active HIE Partners:</td>");
                    sb.Append("<td>");

                    if (commonwellpartner != null && CommonWellUtil.WillCommonWellUIOpen(patientUid))
                    {
                        // The link calls openCommonWell with no argument; it does not carry the
                        // patient id.
                        sb.Append("<a onclick=\"openCommonWell()\" href=\"javascript:void(0)\">CommonWell</a>");
                    }

                    if (surescriptspartner != null && SurescriptsRLE.CheckPatientConsent(patientUid))
                    {
                        sb.Append("<a onclick=\"openSurescripts()\" href=\"javascript:void(0)\">SureScripts</a>");
                    }

                    sb.Append("</td>");
                    sb.AppendLine("</tr>");
                }
            }
        }

        /// <summary>
        /// Expects the caller to have already opened the &lt;tr&gt; and its label cell. Writes the
        /// date, then the provider in parentheses with no space before it, then " - " and the type,
        /// then the status in parentheses. It then closes the cell and the row.
        /// </summary>
        protected void OutputAppointment(StringBuilder sb, cyviRix.Prm.BusinessObject.Appointment appointment)
        {
            sb.AppendFormat("<td>{0}", appointment.StartDateTime.ToShortDateString());
            if (appointment.ProviderUid != Guid.Empty)
            {
                // The provider is looked up in the "ViewProvider" table with read-through and
                // cache rules. If no provider is found, only the parenthesised name is left out.
                ViewProvider provider = (ViewProvider)appointment.Context.GetObjectFromTable("ViewProvider", appointment.ProviderUid, null, ObjectContext.LoadRules.ReadThrough | ObjectContext.LoadRules.UseCache);
                if (provider != null)
                {
                    sb.Append("(").Append(WebUtility.HtmlEncode(provider.FormattedInternalName)).Append(")");
                }
            }
            // Type and status are added only when their uids are set, so an appointment with
            // neither shows just the date and provider.
            if (appointment.AppointmentTypeUid != Guid.Empty) { sb.Append(" - ").Append(WebUtility.HtmlEncode(appointment.AppointmentType.Name)); }
            if (appointment.AppointmentStatusUid != Guid.Empty) { sb.Append(" (").Append(WebUtility.HtmlEncode(appointment.AppointmentStatus.Name)).Append(")"); }
            sb.AppendLine("<br>");
            sb.AppendLine("</td></tr>");
        }
        #endregion
    }
}
