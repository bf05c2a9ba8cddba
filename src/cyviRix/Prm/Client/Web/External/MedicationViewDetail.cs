/*
 * Builds an HTML fragment that shows one patient medication record as a labelled table, for a web
 * view hosted in a Windows Forms control. GetHTML loads the record by uid through the parent
 * form's ObjectContext and appends rows to a StringBuilder. Some rows hold a single value from the
 * record or its MedicationSIG. Others hold one cell per SIGDetail, so several dose details sit
 * side by side, and many single-value rows widen through colspan to match. Row shading comes from
 * RowColor, which flips the instance field _oddRow on every call, so each row's colour depends on
 * how many rows were written before it on this instance. When the caption flag is set, a Fill
 * History table is placed in a second cell next to the details.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;
using Neo.Core;
using Neo.Framework;

using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.BusinessObject.NonEntityObjects;
using cyviRix.Prm.BusinessObject.NonEntityObjects.NCPDP.Script;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.Report;

namespace cyviRix.Prm.Client.Web.External
{
    /// <summary>
    /// Renders medication details as markup for an ExternalHandler host. All of its output comes
    /// from GetHTML, and the row-shading toggle carries over from one GetHTML call to the next on
    /// the same instance.
    /// </summary>
    public class MedicationViewDetail : ExternalHandler
    {
        /// <summary>
        /// Flips _oddRow before picking the colour, so on a new instance the first call returns
        /// "white", the second "whitesmoke" and the third "white" again. Each table row written
        /// calls this once, so adding, removing or gating a row shifts the shading of every row
        /// after it.
        /// </summary>
        private string RowColor()
        {
            _oddRow = !_oddRow;
            return _oddRow ? "white" : "whitesmoke";
        }

        protected UI.PrmGeneralControls.FNC.VisitNote visitNote;
        /// <summary>
        /// Shared by every RowColor call and kept across GetHTML calls on the same instance. Only
        /// the Fill History section resets it, so a second GetHTML call on one instance can start
        /// on the other colour.
        /// </summary>
        private bool _oddRow = false;
        private const string bgcolor = "#ffffff";

        /// <summary>
        /// The base class receives the arguments as given. When parentForm is null, this instance
        /// then takes its form from parentControl.Tag instead. GetHTML needs parentForm for its
        /// ObjectContext, so one of the two sources must supply a PrmDOForm.
        /// </summary>
        public MedicationViewDetail(PrmDOForm parentForm, System.Windows.Forms.UserControl parentControl)
            : base(parentForm, parentControl)
        {
            if (parentForm == null)
            {
                // The cast throws InvalidCastException when Tag holds some other type. A null Tag
                // leaves parentForm null, and GetHTML then fails when it reads ObjectContext.
                this.parentForm = (PrmDOForm)parentControl.Tag;
            }
        }

        /// <summary>
        /// All three inputs arrive as strings. The uid must be in a format the Guid constructor
        /// accepts, or it throws FormatException. The visit date is parsed with the current culture
        /// and only drives the Status row, and the caption flag is compared as text. The result
        /// starts with an optional caption div, followed by one outer table with a single row: its
        /// first cell holds the detail table, and any later cells hold a spacer and the Fill
        /// History table.
        /// </summary>
        public string GetHTML(string strRelPatientMedicationUid, string strVisitDate, string strShowCaption)
        {
            // Every factory lookup below runs against this context, except the drug class and fill
            // history lookups, which use an entity's own Context.
            Neo.Core.ObjectContext context = this.parentForm.ObjectContext;
            RelPatientMedicationFactory relPatientMedicationFactory = new RelPatientMedicationFactory(context);
            // Everything after this reads relPatientMedication and its related objects directly,
            // so the uid is expected to name an existing record.
            RelPatientMedication relPatientMedication = relPatientMedicationFactory.FindFirst("RelPatientMedicationUid = {0}", new Guid(strRelPatientMedicationUid));

            // Convert.ToDateTime returns DateTime.MinValue for a null string and throws
            // FormatException for text it cannot parse.
            DateTime dtVisitDate = Convert.ToDateTime(strVisitDate);
            // Only the exact text "True", which is what bool.ToString produces, turns the flag on;
            // "true" or "TRUE" count as false. The same flag also decides whether Fill History is
            // built.
            bool bShowCaption = strShowCaption == "True" ? true : false;
            StringBuilder sb = new StringBuilder();
            // One encoder instance is reused for every value below that goes through HTMLEncode.
            HtmlWriter htmlWriter = new HtmlWriter();
            // Empty when there is no MedicationSIG: the per-detail rows then have no cells, and
            // Math.Max(alSigDetails.Count, 1) gives the rows that span them one column.
            IEntityObjectList<SIGDetail> alSigDetails = (relPatientMedication.MedicationSIG != null ? relPatientMedication.MedicationSIG.AllSIGDetail : new EntityObjectList<SIGDetail>());

            if (bShowCaption)
            {
                // The caption sits above the outer table and takes no RowColor call, so it does
                // not affect shading.
                sb.Append("<div class='caption'>Medication Detail</div>");
            }

            //Medication Info List
            #region Medication Info List

            sb.Append("<table width='100%'>");
            // Outer row that frames the whole view. It takes one RowColor call, so on a fresh
            // instance it gets "white" and the Patient row below gets "whitesmoke".
            sb.Append("<tr valign='top' class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'>");
            sb.Append("<td>");
            // Detail table: the first column holds the bold labels, and each further column
            // belongs to one SIGDetail, in list order.
            sb.Append("<table width='100%'>");
            sb.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Patient</td>");
            // Guid.Empty means no patient is linked. The Patient, Person and Name chain is only
            // read when a uid is set; otherwise the cell holds a non-breaking space.
            if (relPatientMedication.PatientUid != Guid.Empty)
            {
                sb.Append("<td>" + htmlWriter.HTMLEncode(relPatientMedication.Patient.Person.Name) + "</td>");
            }
            else
            {
                sb.Append("<td>&nbsp;</td>");
            }
            sb.Append("</tr>");

            //Source
            if (relPatientMedication.MedicationSIG != null && relPatientMedication.MedicationSIG.HxSource != null)
            {
                // The Source row appears only when there is a SIG and HxSource is not null. An
                // empty HxSource still produces a row with an empty cell, and when the row is
                // skipped every later row takes the opposite shade.
                sb.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Source</td>");
                sb.Append("<td>" + htmlWriter.HTMLEncode(relPatientMedication.MedicationSIG.HxSource) + "</td>");
                sb.Append("</tr>");
            }

            //Source Notes 
            if (relPatientMedication.MedicationSIG != null && relPatientMedication.MedicationSIG.HxSourceNotes != null)
            {
                // Same rule as Source, applied to HxSourceNotes: it is a null test only, so blank
                // notes still give a row.
                sb.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Source Notes</td>");
                sb.Append("<td>" + htmlWriter.HTMLEncode(relPatientMedication.MedicationSIG.HxSourceNotes) + "</td>");
                sb.Append("</tr>");
            }

            //Provider
            sb.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Provider</td>");
            // The Provider check runs from left to right: no MedicationSIG, DB null, then a null
            // object, then a blank name. The name is only read once the others pass.
            if (relPatientMedication.MedicationSIG != null && (!relPatientMedication.MedicationSIG.IsDBNullValue("Provider")) && relPatientMedication.MedicationSIG.Provider != null && relPatientMedication.MedicationSIG.Provider.Person.Name.Trim() != "")
            {
                // The untrimmed name is encoded; trimming is only used to decide whether a name is
                // present.
                sb.Append("<td>" + htmlWriter.HTMLEncode(relPatientMedication.MedicationSIG.Provider.Person.Name) + "</td>");
            }
            else
            {
                sb.Append("<td>&nbsp;</td>");
            }
            sb.Append("</tr>");

            //Drug Name
            sb.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Drug Name</td>");
            // One cell per SIGDetail, but the text comes from the SIG the detail points to, not
            // from the detail. Details that share one SIG therefore repeat the same name in each
            // column. With an empty detail list, the row holds the label cell alone.
            foreach (SIGDetail item in alSigDetails)
            {
                // Both DB null and text that is empty after trimming give a non-breaking space,
                // which keeps the empty cell visible and the columns aligned.
                if (!item.MedicationSIG.IsDBNullValue("Name") && item.MedicationSIG.Name.Trim() != "")
                {
                    sb.Append("<td>" + htmlWriter.HTMLEncode(item.MedicationSIG.Name) + "</td>");
                }
                else
                {
                    sb.Append("<td>&nbsp;</td>");
                }
            }
            sb.Append("</tr>");

            //Drug
            sb.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Drug</td>");
            // Same per-detail pattern as Drug Name, reading DrugName from the detail's SIG.
            foreach (SIGDetail item in alSigDetails)
            {
                if (!item.MedicationSIG.IsDBNullValue("DrugName") && item.MedicationSIG.DrugName.Trim() != "")
                {
                    sb.Append("<td>" + htmlWriter.HTMLEncode(item.MedicationSIG.DrugName) + "</td>");
                }
                else
                {
                    sb.Append("<td>&nbsp;</td>");
                }
            }
            sb.Append("</tr>");

            //Patient Directions
            bool bDirection = false;
            // The Patient Directions row, with its colour change, is only emitted when at least
            // one detail has a non-blank direction. When it is emitted, the blank details still
            // get &nbsp; cells so the columns stay aligned.
            foreach (SIGDetail item in alSigDetails)
            {
                // The loop keeps going after the first match; the flag only needs one non-blank
                // direction among the details.
                if (!item.IsDBNullValue("Direction") && item.Direction.Trim() != "")
                {
                    bDirection = true;
                }
            }
            if (bDirection)
            {
                sb.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Patient Directions</td>");
                foreach (SIGDetail item in alSigDetails)
                {
                    if (!item.IsDBNullValue("Direction") && item.Direction.Trim() != "")
                    {
                        // Each detail gets its own direction text, and details without one get a
                        // blank cell, so each column stays under its own detail.
                        sb.Append("<td>" + htmlWriter.HTMLEncode(item.Direction) + "</td>");
                    }
                    else
                    {
                        sb.Append("<td>&nbsp;</td>");
                    }
                }
                sb.Append("</tr>");
            }

            //Status                    
            sb.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Status</td>");
            foreach (SIGDetail item in alSigDetails)
            {
                // The order sets the status: Deleted wins over everything, and Maintenance needs
                // the drug to be active on the visit date too. The result depends only on
                // relPatientMedication and not on the detail, so every cell in this row shows the
                // same text.
                if (relPatientMedication.IsDeletedDrug())
                {
                    sb.Append("<td>Deleted</td>");
                }
                else if (relPatientMedication.IsActiveDrug(dtVisitDate) && relPatientMedication.IsMaintenanceDrug())
                {
                    // For a record that is not deleted: active on the visit date and flagged
                    // maintenance gives Maintenance, active without the flag gives Active, and not
                    // active gives Inactive whatever the maintenance flag says.
                    sb.Append("<td>Maintenance</td>");
                }
                else if (relPatientMedication.IsActiveDrug(dtVisitDate))
                {
                    sb.Append("<td>Active</td>");
                }
                else
                {
                    sb.Append("<td>Inactive</td>");
                }
            }
            sb.Append("</tr>");

            //Class
            sb.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Class</td>");
            // A cell gets a class name only when the detail has an FDB_CLASSID, its SIG has one
            // too, and the lookup on the SIG's value finds a class with a non-blank name. The
            // detail's own class id is only tested for DB null and is not used in the query.
            foreach (SIGDetail item in alSigDetails)
            {
                if (!item.IsDBNullValue("FDB_CLASSID"))
                {
                    // A new factory is built for each detail, from the detail's Context, so one
                    // query runs for each detail whose SIG has a class id.
                    ViewFindDrugClassFactory viewFindDrugClassFactory = new ViewFindDrugClassFactory(item.Context);
                    ViewFindDrugClass viewFindDrugClass = null;
                    if (!item.MedicationSIG.IsDBNullValue("FDB_CLASSID"))
                    {
                        // If the SIG has no class id, viewFindDrugClass stays null and the cell
                        // falls through to a non-breaking space.
                        viewFindDrugClass = viewFindDrugClassFactory.FindFirst("ClassID = {0}", item.MedicationSIG.FDB_CLASSID);
                    }
                    if (viewFindDrugClass != null && viewFindDrugClass.Name.Trim() != "")
                    {
                        sb.Append("<td>" + htmlWriter.HTMLEncode(viewFindDrugClass.Name) + "</td>");
                    }
                    else
                    {
                        sb.Append("<td>&nbsp;</td>");
                    }
                }
                else
                {
                    sb.Append("<td>&nbsp;</td>");
                }
            }
            sb.Append("</tr>");

            //Amount
            sb.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Amount</td>");
            // DosageQuantity is shown as its stored text, encoded, with no number formatting.
            foreach (SIGDetail item in alSigDetails)
            {
                if (!item.IsDBNullValue("DosageQuantity") && item.DosageQuantity.Trim() != "")
                {
                    sb.Append("<td>" + htmlWriter.HTMLEncode(item.DosageQuantity) + "</td>");
                }
                else
                {
                    sb.Append("<td>&nbsp;</td>");
                }
            }
            sb.Append("</tr>");

            //Unit
            sb.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Unit</td>");
            // The detail's DosageUnit is matched by Name in the medication unit list, and that
            // entry's PrescriptionText is preferred. A unit stored as "X" whose list entry has
            // PrescriptionText "Y" shows "Y". A unit with no list entry, or whose PrescriptionText
            // is DB null or blank, shows "X" itself.
            foreach (SIGDetail item in alSigDetails)
            {
                if (!item.IsDBNullValue("DosageUnit") && item.DosageUnit.Trim() != "")
                {
                    // The factory and query run once for each detail that has a unit, on the
                    // shared context.
                    ListMedicationUnitFactory listMedicationUnitFactory = new ListMedicationUnitFactory(context);
                    ListMedicationUnit listMedicationUnit = listMedicationUnitFactory.FindFirst("Name = {0}", item.DosageUnit);
                    if (listMedicationUnit != null && !listMedicationUnit.IsDBNullValue("PrescriptionText") && listMedicationUnit.PrescriptionText.Trim().Length > 0)
                    {
                        sb.Append("<td>" + htmlWriter.HTMLEncode(listMedicationUnit.PrescriptionText) + "</td>");
                    }
                    else
                    {
                        sb.Append("<td>" + htmlWriter.HTMLEncode(item.DosageUnit) + "</td>");
                    }
                }
                else
                {
                    sb.Append("<td>&nbsp;</td>");
                }
            }
            sb.Append("</tr>");

            //Route
            sb.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Route</td>");
            // Route follows the unit pattern, but it reads the route name from the detail's SIG
            // and prefers the route list's PatientInstructions text, falling back to the raw route
            // name.
            foreach (SIGDetail item in alSigDetails)
            {
                if (!item.MedicationSIG.IsDBNullValue("Route") && item.MedicationSIG.Route.Trim() != "")
                {
                    ListMedicationRouteFactory listMedicationRouteFactory = new ListMedicationRouteFactory(context);
                    ListMedicationRoute listMedicationRoute = listMedicationRouteFactory.FindFirst("Name = {0}", item.MedicationSIG.Route);
                    if (listMedicationRoute != null && !listMedicationRoute.IsDBNullValue("PatientInstructions") && listMedicationRoute.PatientInstructions.Trim().Length > 0)
                    {
                        sb.Append("<td>" + htmlWriter.HTMLEncode(listMedicationRoute.PatientInstructions) + "</td>");
                    }
                    else
                    {
                        sb.Append("<td>" + htmlWriter.HTMLEncode(item.MedicationSIG.Route) + "</td>");
                    }
                }
                else
                {
                    sb.Append("<td>&nbsp;</td>");
                }
            }
            sb.Append("</tr>");

            //Frequency
            sb.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Frequency</td>");
            // Frequency uses the same lookup and fallback as Route, keyed on the detail's own
            // Frequency value and the frequency list's PatientInstructions.
            foreach (SIGDetail item in alSigDetails)
            {
                if (!item.IsDBNullValue("Frequency") && item.Frequency.Trim() != "")
                {
                    ListMedicationFrequencyFactory listMedicationFrequencyFactory = new ListMedicationFrequencyFactory(context);
                    ListMedicationFrequency listMedicationFrequency = listMedicationFrequencyFactory.FindFirst("Name = {0}", item.Frequency);
                    if (listMedicationFrequency != null && !listMedicationFrequency.IsDBNullValue("PatientInstructions") && listMedicationFrequency.PatientInstructions.Trim().Length > 0)
                    {
                        sb.Append("<td>" + htmlWriter.HTMLEncode(listMedicationFrequency.PatientInstructions) + "</td>");
                    }
                    else
                    {
                        sb.Append("<td>" + htmlWriter.HTMLEncode(item.Frequency) + "</td>");
                    }
                }
                else
                {
                    sb.Append("<td>&nbsp;</td>");
                }
            }
            sb.Append("</tr>");

            //Days
            sb.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Days</td>");
            foreach (SIGDetail item in alSigDetails)
            {
                // Duration is only read when it is not DB null. The suffix follows the number: 1
                // gives "1 day", 7 gives "7 days", and 0 or a negative value gives the bare
                // number, such as "0".
                if (!item.IsDBNullValue("Duration"))
                {
                    sb.Append("<td>" + item.Duration.ToString() + (item.Duration == 1 ? " day" : (item.Duration > 0 ? " days" : "")) + "</td>");
                }
                else
                {
                    sb.Append("<td>&nbsp;</td>");
                }
            }
            sb.Append("</tr>");

            //Refills
            sb.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Refills</td>");
            foreach (SIGDetail item in alSigDetails)
            {
                // The refill count comes from the detail's SIG and is written as the raw number.
                if (!item.MedicationSIG.IsDBNullValue("RefillQuantity"))
                {
                    sb.Append("<td>" + item.MedicationSIG.RefillQuantity.ToString() + "</td>");
                }
                else
                {
                    sb.Append("<td>&nbsp;</td>");
                }
            }
            sb.Append("</tr>");

            //Quantity
            sb.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Quantity</td>");
            foreach (SIGDetail item in alSigDetails)
            {
                // Quantity is the detail's text value, shown encoded when it is not blank.
                if (!item.IsDBNullValue("Quantity") && item.Quantity.Trim() != "")
                {
                    sb.Append("<td>" + htmlWriter.HTMLEncode(item.Quantity) + "</td>");
                }
                else
                {
                    sb.Append("<td>&nbsp;</td>");
                }
            }
            sb.Append("</tr>");

            //Created Date
            if (relPatientMedication.MedicationSIG != null)
            {
                // Created Date appears only when the SIG exists and its nullable created time has
                // a value. It is a single cell without colspan, formatted with the current
                // culture's short date pattern.
                if (relPatientMedication.MedicationSIG.CreatedDateTimeNull.HasValue)
                {
                    sb.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Created Date</td>");
                    sb.Append("<td>" + htmlWriter.HTMLEncode(relPatientMedication.MedicationSIG.CreatedDateTime.ToShortDateString()) + "</td>");
                    sb.Append("</tr>");
                }
            }

            //Start Date
            sb.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Start Date</td>");
            // Start dates are shown per detail, in the current culture's short date format.
            foreach (SIGDetail item in alSigDetails)
            {
                if (!item.IsDBNullValue("ItemStartDate"))
                {
                    sb.Append("<td>" + item.ItemStartDate.ToShortDateString() + "</td>");
                }
                else
                {
                    sb.Append("<td>&nbsp;</td>");
                }
            }
            sb.Append("</tr>");

            //End Date
            sb.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>End Date</td>");
            // End dates follow the same rule as start dates, using ItemStopDate.
            foreach (SIGDetail item in alSigDetails)
            {
                if (!item.IsDBNullValue("ItemStopDate"))
                {
                    sb.Append("<td>" + item.ItemStopDate.ToShortDateString() + "</td>");
                }
                else
                {
                    sb.Append("<td>&nbsp;</td>");
                }
            }
            sb.Append("</tr>");

            //DAW
            sb.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>DAW</td>");
            // DAW has three outcomes: a SIG whose DispenseAsWritten is false gives No, true gives
            // Yes, and no SIG or a DB null value gives a non-breaking space. In both branches the
            // DB null test comes before the value is read.
            if (relPatientMedication.MedicationSIG != null && !(relPatientMedication.MedicationSIG.IsDBNullValue("DispenseAsWritten")) && (!relPatientMedication.MedicationSIG.DispenseAsWritten))
            {
                sb.Append("<td>No</td>");

            }
            else if (relPatientMedication.MedicationSIG != null && !(relPatientMedication.MedicationSIG.IsDBNullValue("DispenseAsWritten")) && (relPatientMedication.MedicationSIG.DispenseAsWritten))
            {
                sb.Append("<td>Yes</td>");
            }
            else
            {
                sb.Append("<td>&nbsp;</td>");
            }
            sb.Append("</tr>");

            //Maintenance
            sb.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Maintenance</td>");
            // Maintenance comes from relPatientMedication itself, not from a SIG, and shows Yes or
            // No.
            if (relPatientMedication.IsMaintenanceDrug())
            {
                sb.Append("<td>Yes</td>");
            }
            else if (!relPatientMedication.IsMaintenanceDrug())
            {
                sb.Append("<td>No</td>");
            }
            else
            {
                sb.Append("<td>&nbsp;</td>");
            }
            sb.Append("</tr>");

            //Sample Given
            sb.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Sample Given</td>");
            // Sample Given uses the same three-way rule as DAW, with Yes tested first.
            if (relPatientMedication.MedicationSIG != null && !(relPatientMedication.MedicationSIG.IsDBNullValue("IsSampleGiven")) && (relPatientMedication.MedicationSIG.IsSampleGiven))
            {
                sb.Append("<td>Yes</td>");

            }
            else if (relPatientMedication.MedicationSIG != null && !(relPatientMedication.MedicationSIG.IsDBNullValue("IsSampleGiven")) && (!relPatientMedication.MedicationSIG.IsSampleGiven))
            {
                sb.Append("<td>No</td>");
            }
            else
            {
                sb.Append("<td>&nbsp;</td>");
            }
            sb.Append("</tr>");

            //Pharmacy Instructions
            sb.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Pharmacy Inst</td>");
            // The Pharmacy Inst row is always written, even when every detail's Comment is blank,
            // unlike the Patient Inst and Notes rows that follow.
            foreach (SIGDetail item in alSigDetails)
            {
                if (!item.IsDBNullValue("Comment") && item.Comment.Trim() != "")
                {
                    sb.Append("<td>" + htmlWriter.HTMLEncode(item.Comment) + "</td>");
                }
                else
                {
                    sb.Append("<td>&nbsp;</td>");
                }
            }
            sb.Append("</tr>");

            //Patient Instructions
            bool bPatientInstructions = false;
            // Same gating as Patient Directions, here on SIGComment: one non-blank comment among
            // the details makes the row appear.
            foreach (SIGDetail item in alSigDetails)
            {
                if (!item.IsDBNullValue("SIGComment") && item.SIGComment.Trim() != "")
                {
                    bPatientInstructions = true;
                }
            }
            if (bPatientInstructions)
            {
                sb.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Patient Inst</td>");
                foreach (SIGDetail item in alSigDetails)
                {
                    if (!item.IsDBNullValue("SIGComment") && item.SIGComment.Trim() != "")
                    {
                        sb.Append("<td>" + htmlWriter.HTMLEncode(item.SIGComment) + "</td>");
                    }
                    else
                    {
                        sb.Append("<td>&nbsp;</td>");
                    }
                }
                sb.Append("</tr>");
            }

            //Notes
            bool bNotes = false;
            // The Notes row is gated the same way, on InternalNote.
            foreach (SIGDetail item in alSigDetails)
            {
                if (!item.IsDBNullValue("InternalNote") && item.InternalNote.Trim() != "")
                {
                    bNotes = true;
                }
            }
            if (bNotes)
            {
                sb.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Notes</td>");
                foreach (SIGDetail item in alSigDetails)
                {
                    if (!item.IsDBNullValue("InternalNote") && item.InternalNote.Trim() != "")
                    {
                        sb.Append("<td>" + htmlWriter.HTMLEncode(item.InternalNote) + "</td>");
                    }
                    else
                    {
                        sb.Append("<td>&nbsp;</td>");
                    }
                }
                sb.Append("</tr>");
            }

            //SIG
            sb.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>SIG</td>");
            // The full SIG text comes from each detail's SIG.
            foreach (SIGDetail item in alSigDetails)
            {
                if (!item.MedicationSIG.IsDBNullValue("FullTextSIG") && item.MedicationSIG.FullTextSIG.Trim() != "")
                {
                    sb.Append("<td>" + htmlWriter.HTMLEncode(item.MedicationSIG.FullTextSIG) + "</td>");
                }
                else
                {
                    sb.Append("<td>&nbsp;</td>");
                }
            }
            sb.Append("</tr>");

            //Diagnosis

            StringBuilder sbDiagnosis = new StringBuilder();
            if (relPatientMedication.MedicationSIG != null)
            {
                // Each linked diagnosis adds one list item. Links with no Diagnosis or a blank
                // FullDescription are skipped, and the description is encoded untrimmed.
                foreach (RelMedicationDiagnosis item in relPatientMedication.MedicationSIG.RelMedicationDiagnosisMedicationSIG)
                {
                    if (item.Diagnosis != null && item.Diagnosis.FullDescription.Trim() != "")
                    {
                        sbDiagnosis.Append("<li>" + htmlWriter.HTMLEncode(item.Diagnosis.FullDescription) + "</li>");
                    }
                }
            }
            // With no items, the list holds a non-breaking space, so the cell still renders.
            if (sbDiagnosis.Length == 0)
            {
                sbDiagnosis.Append("&nbsp;");
            }

            // The colspan matches the per-detail columns above. With three details, the cell spans
            // 3 columns and lines up under the Drug Name cells.
            sb.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Diagnosis</td><td colspan='" + Math.Max(alSigDetails.Count, 1).ToString() + "'><ul>" + sbDiagnosis.ToString() + "</ul></td></tr>");

            //Problems

            StringBuilder sbProblems = new StringBuilder();

            if (relPatientMedication.MedicationSIG != null)
            {
                // Problems follow the diagnosis pattern, using each linked Disease's Name.
                foreach (RelMedicationProblem item in relPatientMedication.MedicationSIG.RelMedicationProblemMedicationSIG)
                {
                    if (item.Disease != null && item.Disease.Name.Trim() != "")
                    {
                        sbProblems.Append("<li>" + htmlWriter.HTMLEncode(item.Disease.Name) + "</li>");
                    }
                }
            }
            if (sbProblems.Length == 0)
            {
                sbProblems.Append("&nbsp;");
            }

            sb.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Problems</td><td colspan='" + Math.Max(alSigDetails.Count, 1).ToString() + "'><ul>" + sbProblems.ToString() + "</ul></td></tr>");

            // Authorization Code reads from the visit medication's SIG, not from the record's own
            // SIG. It needs three things, in order: a visit medication link, a SIG uid on that
            // link, and a non-empty AuthorCode. The uid tests come first, so the related objects
            // are only read when their uids are set.
            if (relPatientMedication.RelVisitMedicationUid != Guid.Empty && relPatientMedication.RelVisitMedication.MedicationSIGUid != Guid.Empty && !string.IsNullOrEmpty(relPatientMedication.RelVisitMedication.MedicationSIG.AuthorCode))
            {
                sb.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Authorization Code</td>");
                sb.Append("<td colspan='" + Math.Max(alSigDetails.Count, 1).ToString() + "'>" + htmlWriter.HTMLEncode(relPatientMedication.RelVisitMedication.MedicationSIG.AuthorCode) + "</td></tr>");
            }

            // CancelRx Info
            if (relPatientMedication.DataXML.eRxStatusUid != Guid.Empty)
            {
                // The date starts as the transmission's order date and is replaced by the
                // response's received date when response details exist.
                DateTime? statusDateTime = relPatientMedication.DataXML.TransmissionInfo.OrderDateTime;

                ListeRxStatusFactory statusFactory = new ListeRxStatusFactory(context);
                // No row is written when the status uid does not resolve to a list entry.
                ListeRxStatus status = statusFactory.FindObject(relPatientMedication.DataXML.eRxStatusUid);
                if (status != null)
                {
                    // displayString joins the response code and note. Code "A" with note "B" gives
                    // "A - B", the code alone gives "A", and the note alone gives " - B". With
                    // neither, it stays empty and the status name is shown instead.
                    string displayString = string.Empty;
                    if (relPatientMedication.DataXML.ResponseInfo != null)
                    {
                        statusDateTime = relPatientMedication.DataXML.ResponseInfo.ReceivedDateTime;
                        if (!string.IsNullOrEmpty(relPatientMedication.DataXML.ResponseInfo.Code))
                        {
                            displayString = relPatientMedication.DataXML.ResponseInfo.Code;
                        }
                        if (!string.IsNullOrEmpty(relPatientMedication.DataXML.ResponseInfo.Note))
                        {
                            displayString += " - " + relPatientMedication.DataXML.ResponseInfo.Note;
                        }
                    }
                    sb.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>CancelRx Status</td>");
                    // Text and date are separated by a space, so without a date the cell ends with
                    // that space. The date uses the current culture's short date pattern.
                    sb.Append("<td colspan='" + Math.Max(alSigDetails.Count, 1).ToString() + "'>" + (string.IsNullOrEmpty(displayString) ? htmlWriter.HTMLEncode(status.Name) : htmlWriter.HTMLEncode(displayString)) + " " + (statusDateTime != null ? statusDateTime.Value.ToShortDateString() : "") + "</td></tr>");
                }
            }

            // D/C reason
            if (relPatientMedication.DCReasonComment().Length > 0)
            {
                // The Discontinued reason row appears only when DCReasonComment returns non-empty
                // text; the method is called again to fill the cell.
                sb.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Discontinued reason</td>");
                sb.Append("<td colspan='" + Math.Max(alSigDetails.Count, 1).ToString() + "'>" + htmlWriter.HTMLEncode(relPatientMedication.DCReasonComment()) + "</td></tr>");
            }

            //Reason for overriding of drug screening
            if (relPatientMedication.MedicationSIG != null && !relPatientMedication.MedicationSIG.IsDBNullValue("ReasonForOverrideScreening"))
            {
                // This row needs only a value that is not DB null, so an empty reason still
                // produces a row with an empty cell.
                sb.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Reason for overriding of drug screening</td>");
                sb.Append("<td colspan='" + Math.Max(alSigDetails.Count, 1).ToString() + "'>" + htmlWriter.HTMLEncode(relPatientMedication.MedicationSIG.ReasonForOverrideScreening) + "</td></tr>");
            }

            //Site
            if (relPatientMedication.MedicationSIG != null && !relPatientMedication.MedicationSIG.IsDBNullValue("MedicationSiteUid") && !string.IsNullOrEmpty(relPatientMedication.MedicationSIG.MedicationSite.Name))
            {
                // Site needs the SIG, a site uid that is not DB null, and a non-empty site Name.
                // Its value cell has no colspan, so with several details it sits under the first
                // detail column only.
                sb.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Site</td>");

                sb.Append("<td>" + htmlWriter.HTMLEncode(relPatientMedication.MedicationSIG.MedicationSite.Name) + "</td>");
                sb.Append("</tr>");
            }

            //Lot Number
            if (relPatientMedication.MedicationSIG != null && !relPatientMedication.MedicationSIG.IsDBNullValue("LotNumber") && !string.IsNullOrEmpty(relPatientMedication.MedicationSIG.LotNumber))
            {
                // Lot Number, Manufacturer and Funding Source use the same pattern: a DB null test
                // on the SIG field or uid, then a non-empty text check, then one spanning cell.
                sb.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Lot Number</td>");
                sb.Append("<td colspan='" + Math.Max(alSigDetails.Count, 1).ToString() + "'>" + htmlWriter.HTMLEncode(relPatientMedication.MedicationSIG.LotNumber) + "</td></tr>");
            }

            //Manufacturer
            if (relPatientMedication.MedicationSIG != null && !relPatientMedication.MedicationSIG.IsDBNullValue("MedicationMfrUid") && !string.IsNullOrEmpty(relPatientMedication.MedicationSIG.MedicationMfr.Name))
            {
                sb.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Manufacturer</td>");
                sb.Append("<td colspan='" + Math.Max(alSigDetails.Count, 1).ToString() + "'>" + htmlWriter.HTMLEncode(relPatientMedication.MedicationSIG.MedicationMfr.Name) + "</td></tr>");
            }

            //Funding source
            if (relPatientMedication.MedicationSIG != null && !relPatientMedication.MedicationSIG.IsDBNullValue("MedicationFundingSourceUid") && !string.IsNullOrEmpty(relPatientMedication.MedicationSIG.MedicationFundingSource.Name))
            {
                sb.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Funding Source</td>");
                sb.Append("<td colspan='" + Math.Max(alSigDetails.Count, 1).ToString() + "'>" + htmlWriter.HTMLEncode(relPatientMedication.MedicationSIG.MedicationFundingSource.Name) + "</td></tr>");
            }
            //Expiration Date
            if (relPatientMedication.MedicationSIG != null && !relPatientMedication.MedicationSIG.IsDBNullValue("ExpirationDate"))
            {
                if (relPatientMedication.MedicationSIG.ExpirationDate.HasValue)
                {
                    // Both checks must pass, the column not DB null and the nullable value
                    // present, before the date is formatted in the current culture's short
                    // pattern.
                    sb.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Expiration Date</td>");
                    sb.Append("<td colspan='" + Math.Max(alSigDetails.Count, 1).ToString() + "'>" + relPatientMedication.MedicationSIG.ExpirationDate.ToShortDateString() + "</td></tr>");
                }
            }
            //Initials
            if (relPatientMedication.MedicationSIG != null && !relPatientMedication.MedicationSIG.IsDBNullValue("Initials") && !string.IsNullOrEmpty(relPatientMedication.MedicationSIG.Initials))
            {
                // Initials appear only when present and non-empty, encoded in one spanning cell.
                sb.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Initials</td>");
                sb.Append("<td colspan='" + Math.Max(alSigDetails.Count, 1).ToString() + "'>" + htmlWriter.HTMLEncode(relPatientMedication.MedicationSIG.Initials) + "</td></tr>");
            }

            //VISDate
            if (relPatientMedication.MedicationSIG != null && !relPatientMedication.MedicationSIG.IsDBNullValue("VISDate"))
            {
                if (relPatientMedication.MedicationSIG.VISDate.HasValue)
                {
                    // VIS Date follows the expiration date pattern as its own optional row.
                    sb.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>VIS Date</td>");
                    sb.Append("<td colspan='" + Math.Max(alSigDetails.Count, 1).ToString() + "'>" + relPatientMedication.MedicationSIG.VISDate.ToShortDateString() + "</td></tr>");
                }

            }
            //VISDateGiven
            if (relPatientMedication.MedicationSIG != null && !relPatientMedication.MedicationSIG.IsDBNullValue("VISDateGiven"))
            {
                if (relPatientMedication.MedicationSIG.VISDateGiven.HasValue)
                {
                    // VIS Date Given is a separate optional row with the same two checks on its
                    // own column.
                    sb.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>VIS Date Given</td>");
                    sb.Append("<td colspan='" + Math.Max(alSigDetails.Count, 1).ToString() + "'>" + relPatientMedication.MedicationSIG.VISDateGiven.ToShortDateString() + "</td></tr>");
                }
            }
            //Administered Date
            if (relPatientMedication.MedicationSIG != null && relPatientMedication.MedicationSIG.AdministeredDateTime.HasValue && relPatientMedication.MedicationSIG.IsAdministered)
            {

                // Administered Date needs a value and the IsAdministered flag. The cell shows the
                // short date, then the short time, both in current culture formats, with no
                // colspan.
                sb.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Administered Date</td>");

                sb.Append("<td>" + relPatientMedication.MedicationSIG.AdministeredDateTime.ToShortDateString() + " " + relPatientMedication.MedicationSIG.AdministeredDateTime.ToShortTimeString() + "</td>");
                sb.Append("</tr>");
            }
            //Print Sequential Number
            if (relPatientMedication.RelVisitMedicationUid != Guid.Empty)
            {
                // Print Sequential # needs a visit medication link and a sequential number whose
                // nullable form has a value; the number is appended as it is.
                if (relPatientMedication.RelVisitMedication.FulfillmentSequentialNumberNull.HasValue)
                {
                    sb.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Print Sequential #</td>");
                    sb.Append("<td colspan='" + Math.Max(alSigDetails.Count, 1).ToString() + "'>" + relPatientMedication.RelVisitMedication.FulfillmentSequentialNumber + "</td></tr>");
                }
            }
            //MedicationConsentInfo.HowDiscussed
            sb.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Consent</td>");
            // When there is no SIG, the null-conditional expression yields null and the blank cell
            // is written. The Consent row itself is always present.
            if (relPatientMedication.MedicationSIG?.MedicationConsentInfo.HowDiscussed != null)
            {
                sb.Append("<td wrap><i><b>How Discussed: ");
                sb.Append("</i></b>" + htmlWriter.HTMLEncode(relPatientMedication.MedicationSIG.MedicationConsentInfo.HowDiscussed) + "&nbsp;&nbsp;");

                sb.Append("<i><b> Symptom: </i></b>");
                // Symptom is appended after How Discussed, in the same cell, encoded.
                sb.Append(htmlWriter.HTMLEncode(relPatientMedication.MedicationSIG.MedicationConsentInfo.Symptom) + "</td>");
            }
            else
            {
                sb.Append("<td>&nbsp;</td>");
            }
            sb.Append("</tr>");

            //RxNorm
            sb.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>RxNorm</td>");
            // The RxNorm and Representative NDC rows are written for every record; without a SIG,
            // the null-conditional passes null to HTMLEncode.
            sb.Append("<td colspan='" + Math.Max(alSigDetails.Count, 1).ToString() + "'>" + htmlWriter.HTMLEncode(relPatientMedication.MedicationSIG?.RXNORMCode) + "</td></tr>");

            //Representative NDC
            sb.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Representative NDC</td>");
            sb.Append("<td colspan='" + Math.Max(alSigDetails.Count, 1).ToString() + "'>" + htmlWriter.HTMLEncode(relPatientMedication.MedicationSIG?.NDC) + "</td></tr>");

            //Pharmacy
            if (relPatientMedication.MedicationSIGUid != Guid.Empty && relPatientMedication.MedicationSIG.PharmacyUid != Guid.Empty)
            {
                sb.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Pharmacy</td>");
                sb.Append("<td>" + htmlWriter.HTMLEncode(relPatientMedication.MedicationSIG.Pharmacy.Name) + "<br/>" + (relPatientMedication.MedicationSIG.Pharmacy.Address != null ? htmlWriter.HTMLEncode(relPatientMedication.MedicationSIG.Pharmacy.Address.AddressString) + "<br/>" : "") + (relPatientMedication.MedicationSIG.Pharmacy.Phone1 != null ? htmlWriter.HTMLEncode(relPatientMedication.MedicationSIG.Pharmacy.Phone1.PhoneAndType) + "<br/>" : "") + "</td>");
                sb.Append("</tr>");
            }

            // Closes the detail table and the outer row's first cell. Fill History, if built,
            // becomes the next cells of the same outer row.
            sb.Append("</table>");
            sb.Append("</td>");

            //Fill History
            if (bShowCaption)
            {
                ViewFindFillsFactory viewFindFillsFactory = new ViewFindFillsFactory(relPatientMedication.Context);
                // Fetches fills through the named query LoadViewFindFills, passing the record's
                // uid as @RelPatientMedicationUid, on the record's own Context.
                IEntityObjectList<ViewFindFills> fills = viewFindFillsFactory.FetchEntityList("LoadViewFindFills", new object[]{
                        "@RelPatientMedicationUid", relPatientMedication.RelPatientMedicationUid
                        });
                // With no fills nothing is added, so the outer row keeps its single cell.
                if (fills.Count > 0)
                {
                    // Resets shading so the Fill History header is always white, whatever number
                    // of detail rows came before it.
                    _oddRow = false;
                    // A spacer cell that puts horizontal room between the detail table and the
                    // fill table.
                    sb.Append("<td>&nbsp; &nbsp; &nbsp; &nbsp; &nbsp;</td>");
                    sb.Append("<td>");
                    sb.Append("<div class='caption'>Fill History</div>");
                    sb.Append("<table width='100%'>");
                    // The header row has seven columns, in the same order as the seven cells each
                    // fill row writes below.
                    sb.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'>");
                    sb.Append("<th style='font-weight: bold' nowrap>Provider</td>");
                    sb.Append("<th style='font-weight: bold' nowrap>Drug Name</td>");
                    sb.Append("<th style='font-weight: bold' nowrap>Quantity</td>");
                    sb.Append("<th style='font-weight: bold' nowrap>Last Fill Date</td>");
                    sb.Append("<th style='font-weight: bold' nowrap>Written Date</td>");
                    sb.Append("<th style='font-weight: bold' nowrap>Effective Date</td>");
                    sb.Append("<th style='font-weight: bold' nowrap>Expiration Date</td>");
                    sb.Append("</tr>");

                    foreach (ViewFindFills viewFindFills in fills)
                    {
                        string strQuantity;

                        // Each fill writes seven cells. Empty text or missing dates give a
                        // non-breaking space, so the columns stay aligned with the header.
                        sb.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'>");
                        if (!String.IsNullOrEmpty(viewFindFills.Provider))
                        {
                            sb.Append("<td>" + htmlWriter.HTMLEncode(viewFindFills.Provider) + "</td>");
                        }
                        else
                        {
                            sb.Append("<td>&nbsp;</td>");
                        }
                        if (!String.IsNullOrEmpty(viewFindFills.name))
                        {
                            sb.Append("<td>" + htmlWriter.HTMLEncode(viewFindFills.name) + "</td>");
                        }
                        else
                        {
                            sb.Append("<td>&nbsp;</td>");
                        }
                        if (!String.IsNullOrEmpty(viewFindFills.quantity))
                        {
                            strQuantity = viewFindFills.quantity;
                            // Trailing zero decimals are removed in three passes: "30.000",
                            // "30.00" and "30.0" all become "30". "2.50" stays unchanged because
                            // it ends in none of the three suffixes.
                            if (strQuantity.EndsWith(".000"))
                            {
                                strQuantity = strQuantity.Substring(0, strQuantity.Length - ".000".Length);
                            }
                            if (strQuantity.EndsWith(".00"))
                            {
                                strQuantity = strQuantity.Substring(0, strQuantity.Length - ".00".Length);
                            }
                            if (strQuantity.EndsWith(".0"))
                            {
                                strQuantity = strQuantity.Substring(0, strQuantity.Length - ".0".Length);
                            }
                            string qualifier = viewFindFills.quantityQualifier;
                            // "Mutually Defined" and "Not Specified" add no unit. Otherwise, the
                            // unit text is the NCPDP terminology for the qualifier if that lookup
                            // returns text; failing that, the PrescriptionText of the unit list
                            // entry named like the qualifier; failing that, the qualifier itself.
                            // For example, "30.000" with a qualifier that has no terminology, and
                            // whose unit entry has PrescriptionText "tablets", shows "30 tablets".
                            if (qualifier != "Mutually Defined" && qualifier != "Not Specified")
                            {
                                // The terminology lookup is called twice, once to test the text
                                // and once to append it.
                                if (!String.IsNullOrEmpty(RxMessageCodes.NCPDP_QuantityUnitOfMeasure_Terminology(viewFindFills.quantityQualifier)))
                                {
                                    strQuantity += " " + RxMessageCodes.NCPDP_QuantityUnitOfMeasure_Terminology(viewFindFills.quantityQualifier);

                                }
                                else if (!String.IsNullOrEmpty(viewFindFills.quantityQualifier))
                                {
                                    // This query runs once for each fill that needs the fallback,
                                    // on the shared context.
                                    ListMedicationUnitFactory listMedicationUnitFactory = new ListMedicationUnitFactory(context);
                                    cyviRix.Prm.BusinessObject.ListMedicationUnit listMedicationUnit = listMedicationUnitFactory.FindFirst("Name = {0}", viewFindFills.quantityQualifier);
                                    if (listMedicationUnit != null && !String.IsNullOrEmpty(listMedicationUnit.PrescriptionText))
                                    {
                                        strQuantity += " " + listMedicationUnit.PrescriptionText;
                                    }
                                    else
                                    {

                                        strQuantity += " " + viewFindFills.quantityQualifier;
                                    }
                                }
                            }
                            // The quantity and its unit text are encoded once, here.
                            sb.Append("<td>" + htmlWriter.HTMLEncode(strQuantity) + "</td>");
                        }
                        else
                        {
                            sb.Append("<td>&nbsp;</td>");
                        }
                        // A date cell stays blank when the column is DB null or holds
                        // DateTime.MinValue. The written, effective and expiration dates below
                        // repeat the same test.
                        if (!viewFindFills.IsDBNullValue("LastFillDate") && viewFindFills.LastFillDate != System.DateTime.MinValue)
                        {
                            sb.Append("<td>" + viewFindFills.LastFillDate.ToShortDateString() + "</td>");
                        }
                        else
                        {
                            sb.Append("<td>&nbsp;</td>");
                        }
                        if (!viewFindFills.IsDBNullValue("WrittenDate") && viewFindFills.WrittenDate != System.DateTime.MinValue)
                        {
                            sb.Append("<td>" + viewFindFills.WrittenDate.ToShortDateString() + "</td>");
                        }
                        else
                        {
                            sb.Append("<td>&nbsp;</td>");
                        }
                        if (!viewFindFills.IsDBNullValue("EffectiveDate") && viewFindFills.EffectiveDate != System.DateTime.MinValue)
                        {
                            sb.Append("<td>" + viewFindFills.EffectiveDate.ToShortDateString() + "</td>");
                        }
                        else
                        {
                            sb.Append("<td>&nbsp;</td>");
                        }
                        if (!viewFindFills.IsDBNullValue("ExpirationDate") && viewFindFills.ExpirationDate != System.DateTime.MinValue)
                        {
                            sb.Append("<td>" + viewFindFills.ExpirationDate.ToShortDateString() + "</td>");
                        }
                        else
                        {
                            sb.Append("<td>&nbsp;</td>");
                        }
                        sb.Append("</tr>");

                    }
                    sb.Append("</table>");
                    sb.Append("</td>");
                }
            }
            // Closes the single outer row, whether or not Fill History added cells to it.
            sb.Append("</tr>"); //Medication Info List

            sb.Append("</table>");
            #endregion

            // Returns a fragment with no html or body element; the CSS classes and script handlers
            // it names are not defined within it.
            return sb.ToString();
        }
    }

}
