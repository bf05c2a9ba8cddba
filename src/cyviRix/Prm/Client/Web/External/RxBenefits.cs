/*
 * Renders a patient's prescription benefits eligibility as a two-column HTML table for a browser
 * control. GetHTML climbs from the handler's control to the enclosing ControleRxPatientEligibility
 * and takes its PatienteRxEligibility entity. It then parses the entity's CoverageXML and builds
 * the table in a StringBuilder: demographics and coverage from an eRxRXBenefitsCoverage wrapped
 * around the first coverage element, one section per eligibility element, and the formulary
 * reference IDs with their download status. Every row gets its background from RowColor, whose
 * toggle field is the state the method shares, so the stripes alternate whichever optional rows
 * are skipped.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using System.Windows.Forms;

using cyviRix.Prm.Client.UI;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.Report;

using Neo;
using Neo.Core;
using Neo.Core.Util;
using Neo.Core.DB.Command;
using Neo.Core.DB.Data;
using Neo.ExceptionHandling;
using System.Xml;
using cyviRix.Prm.Client.UI.PrmGeneralControls;
using cyviRix.Prm.Client.UI.PrmGeneralControls.FNC.eRx;
using Log4NetLib;
using cyviRix.Prm.BusinessObject;

namespace cyviRix.Prm.Client.Web.External
{
  /// <summary>
  /// Summary description for eRxBenefits.
  /// </summary>
  public class RxBenefits : ExternalHandler
  {
    /// <summary>
    /// Stripe toggle flipped by RowColor. It starts false and is never reset, so a second GetHTML
    /// call on the same instance continues from the phase the previous call ended on.
    /// </summary>
    bool _oddRow;

    /// <summary>
    /// When parentForm is null, the form is taken from parentControl.Tag. A caller passing null
    /// must therefore have stored a PrmDOForm in Tag: any other object makes the cast throw, and a
    /// null Tag leaves parentForm null for GetHTML.
    /// </summary>
    public RxBenefits(PrmDOForm parentForm, UserControl parentControl) :
      base(parentForm, parentControl)
    {
      if (parentForm == null)
      {
        this.parentForm = (PrmDOForm)parentControl.Tag;
      }
    }

    string bgcolor = UIStandard.WebBackgroudColorTag;

    /// <summary>
    /// Flips the toggle before choosing, so the first call after construction returns "white", the
    /// second "whitesmoke", the third "white" again. Call it exactly once per emitted row, or
    /// adjacent rows get the same colour.
    /// </summary>
    private string RowColor()
    {
      _oddRow = !_oddRow;
      if (_oddRow == false)
      {
        return "whitesmoke";
      }
      else
      {
        return "white";
      }
    }

    /// <summary>
    /// Returns the complete table markup. It returns an empty string when no eligibility host
    /// exists above the control, when the host has no entity, or when the XML has no coverage
    /// element.
    /// </summary>
    public string GetHTML()
    {
      ObjectContext oc = parentForm.ObjectContext;
      Control ctrl = ParentControl;
      // Checks the handler's own control first, then walks its parents until one is the
      // eligibility control. Reaching the top of the tree ends the search with an empty result.
      ControleRxPatientEligibility control = ctrl as ControleRxPatientEligibility;
      while (control == null)
      {
        ctrl = ctrl.Parent;
        if (ctrl == null)
          return "";
        control = ctrl as ControleRxPatientEligibility;
      }

      PatienteRxEligibility entity = control.PatienteRxEligibility;

      if (entity == null)
      {
        return "";
      }

      // CoverageXML must be well-formed XML. LoadXml raises XmlException on malformed text, and
      // nothing here catches it.
      XmlDocument doc = new XmlDocument();
      doc.LoadXml(entity.CoverageXML);
      // The "//" path matches a coverage element at any depth and takes the first in document
      // order. Later coverage elements are ignored.
      XmlNode n = doc.SelectSingleNode("//coverage");
      if (n == null)
      {
        return "";
      }

      // The wrapper supplies every subscriber, plan and card field used below. Entity properties
      // are read directly only for download, eligibility, expiration and formulary data.
      eRxRXBenefitsCoverage c = new eRxRXBenefitsCoverage((XmlElement)n);

      HtmlWriter writer = new HtmlWriter();
      StringBuilder sb = new StringBuilder("");
      sb.Append("<table width='100%'>");
      // The red banner is an extra first row. The full table still follows it, so empty fields
      // then show as blank cells.
      if (!c.HasCoverage)
      {
        // The onmouseover and onmouseout handlers name the script functions hiliteRow and
        // setTrBgColor. These resolve in the page that displays this HTML, so that page has to
        // define them.
        sb.Append("<tr class='small' valign='top' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);' style='vertical-align:bottom' rowspan='2'>");
        sb.Append("<td style='text-align:center;color:red' nowrap colspan='2'><div class='caption'>Patient has no benefits coverage for the selection!</div></td>");
        sb.Append("</tr>");
      }


      sb.Append("<tr class='small' valign='top' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Last Rx Benefits Download Date:</td>");
      // The download date is shown only when the nullable companion property is set. The
      // interchange control number is appended in parentheses only when it is non-empty.
      if (entity.LastDownloadedDateTimeNull != null)
      {
        sb.Append("<td>" + writer.HTMLEncode(entity.LastDownloadedDateTime.ToShortDateString()));
        if (!string.IsNullOrEmpty(entity.InterchangeControlNumber))
        {
          sb.Append(" &nbsp; (ICN# " + writer.HTMLEncode(entity.InterchangeControlNumber) + ")");
        }

        sb.Append("</td>");
      }
      else
      {
        sb.Append("<td>&nbsp;</td>");
      }

      sb.Append("</tr>");


      sb.Append("<tr class='small' valign='top' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);' style='vertical-align:bottom' rowspan='2'>");
      sb.Append("<td style='text-align:center' nowrap colspan='2'><div class='caption'>Demographics</div></td>");
      sb.Append("</tr>");


      sb.Append("<tr class='small' valign='top' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Name:</td>");
      // Emptiness is tested on the four parts joined without separators, so one non-empty part is
      // enough. For example, last "Doe" and first "Jan" with an empty middle name and suffix print
      // as "Doe, Jan  ", keeping the joining spaces.
      if (!string.IsNullOrEmpty(c.SubscriberLastName + c.SubscriberFirstName + c.SubscriberMiddleName + c.SubscriberSuffix))
      {
        sb.Append("<td>" + writer.HTMLEncode(c.SubscriberLastName + ", " + c.SubscriberFirstName + " " + c.SubscriberMiddleName + " " + c.SubscriberSuffix) + "</td>");
      }
      else
      {
        sb.Append("<td>&nbsp;</td>");
      }
      sb.Append("</tr>");

      sb.Append("<tr class='small' valign='top' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Address:</td>");
      sb.Append("<td>");
      // Each address line that is present ends with a line break, so missing lines leave no blank
      // gap.
      if (!string.IsNullOrEmpty(c.Address1))
      {
        sb.Append(writer.HTMLEncode(c.Address1) + "<br/>");
      }
      if (!string.IsNullOrEmpty(c.Address2))
      {
        sb.Append(writer.HTMLEncode(c.Address2) + "<br/>");
      }
      // IsNullOrWhiteSpace is needed here because the two joining spaces make the string non-empty
      // even when city, state and zip are all empty. With only a zip of "12345" the cell prints ",
      // 12345".
      if (!string.IsNullOrWhiteSpace(c.City + " " + c.State + " " + c.Zip))
      {
        sb.Append(writer.HTMLEncode(c.City + ", " + c.State + " " + c.Zip));
      }
      sb.Append("</tr>");


      sb.Append("<tr class='small' valign='top' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>DOB:</td>");
      if (!string.IsNullOrEmpty(c.DOB))
      {
        sb.Append("<td>" + writer.HTMLEncode(c.DOB) + "</td>");
      }
      else
      {
        sb.Append("<td>&nbsp;</td>");
      }

      sb.Append("</tr>");

      sb.Append("<tr class='small' valign='top' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Gender:</td>");
      if (!string.IsNullOrEmpty(c.Gender))
      {
        sb.Append("<td>" + writer.HTMLEncode(c.Gender) + "</td>");
      }
      else
      {
        sb.Append("<td>&nbsp;</td>");
      }

      sb.Append("</tr>");


      // The maintenance type and reason rows appear only when present and are drawn in red.
      // Because RowColor is called only when a row is actually emitted, skipping them keeps the
      // stripes alternating.
      if (!string.IsNullOrEmpty(c.maintenanceType))
      {
        sb.Append("<tr class='small' style='color:red' valign='top' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Maintenance Type:</td>");
        sb.Append("<td>" + writer.HTMLEncode(c.maintenanceType) + "</td>");
        sb.Append("</tr>");
      }

      if (!string.IsNullOrEmpty(c.maintenanceReason))
      {
        sb.Append("<tr class='small' style='color:red' valign='top' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Maintenance Reason:</td>");
        sb.Append("<td>" + writer.HTMLEncode(c.maintenanceReason) + "</td>");
        sb.Append("</tr>");
      }

      sb.Append("<tr class='small' valign='top' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);' style='vertical-align:bottom' rowspan='2'>");
      sb.Append("<td style='text-align:center' nowrap colspan='2'><div class='caption'>Coverage</div></td>");
      sb.Append("</tr>");


      sb.Append("<tr class='small' valign='top' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>PBM/Payer:</td>");
      if (!string.IsNullOrEmpty(c.Payor))
      {
        sb.Append("<td>" + writer.HTMLEncode(c.Payor) + "</td>");
      }
      else
      {
        sb.Append("<td>&nbsp;</td>");
      }

      sb.Append("</tr>");

      sb.Append("<tr class='small' valign='top' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Health Plan Name:</td>");
      if (!string.IsNullOrEmpty(c.HealthPlanName))
      {
        sb.Append("<td>" + writer.HTMLEncode(c.HealthPlanName) + "</td>");
      }
      else
      {
        sb.Append("<td>&nbsp;</td>");
      }

      sb.Append("</tr>");


      sb.Append("<tr class='small' valign='top' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Health Plan ID:</td>");
      if (!string.IsNullOrEmpty(c.HealthPlanID))
      {
        sb.Append("<td>" + writer.HTMLEncode(c.HealthPlanID) + "</td>");
      }
      else
      {
        sb.Append("<td>&nbsp;</td>");
      }

      sb.Append("</tr>");


      sb.Append("<tr class='small' valign='top' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Group Name:</td>");
      if (!string.IsNullOrEmpty(c.GroupName))
      {
        sb.Append("<td>" + writer.HTMLEncode(c.GroupName) + "</td>");
      }
      else
      {
        sb.Append("<td>&nbsp;</td>");
      }

      sb.Append("</tr>");


      sb.Append("<tr class='small' valign='top' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Group ID:</td>");
      if (!string.IsNullOrEmpty(c.GroupID))
      {
        sb.Append("<td>" + writer.HTMLEncode(c.GroupID) + "</td>");
      }
      else
      {
        sb.Append("<td>&nbsp;</td>");
      }
      sb.Append("</tr>");

      // The insurance type through PCN rows are optional. Each appears only when its wrapper value
      // is non-empty, unlike the plan and group rows above, which always render with a blank cell
      // as fallback.
      if (!string.IsNullOrEmpty(c.InsuranceType))
      {
        sb.Append("<tr class='small' valign='top' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Insurance Type:</td>");
        sb.Append("<td>" + writer.HTMLEncode(c.InsuranceType) + "</td>");
        sb.Append("</tr>");
      }

      if (!string.IsNullOrEmpty(c.MonetaryAmount))
      {
        sb.Append("<tr class='small' valign='top' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Monetary Amount:</td>");
        sb.Append("<td>" + writer.HTMLEncode(c.MonetaryAmount) + "</td>");
        sb.Append("</tr>");
      }

      if (!string.IsNullOrEmpty(c.OrganizationName))
      {
        sb.Append("<tr class='small' valign='top' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Organization Name:</td>");
        sb.Append("<td>" + writer.HTMLEncode(c.OrganizationName) + "</td>");
        sb.Append("</tr>");
      }


      if (!string.IsNullOrEmpty(c.CardholderName))
      {
        sb.Append("<tr class='small' valign='top' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Card Holder Name:</td>");
        sb.Append("<td>" + writer.HTMLEncode(c.CardholderName) + "</td>");
        sb.Append("</tr>");
      }

      if (!string.IsNullOrEmpty(c.CardholderID))
      {
        sb.Append("<tr class='small' valign='top' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Card Holder ID:</td>");
        sb.Append("<td>" + writer.HTMLEncode(c.CardholderID) + "</td>");
        sb.Append("</tr>");
      }

      if (!string.IsNullOrEmpty(c.SubcriberID))
      {
        sb.Append("<tr class='small' valign='top' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Subscriber ID:</td>");
        sb.Append("<td>" + writer.HTMLEncode(c.SubcriberID) + "</td>");
        sb.Append("</tr>");
      }

      if (!string.IsNullOrEmpty(c.Bin))
      {
        sb.Append("<tr class='small' valign='top' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>BIN:</td>");
        sb.Append("<td>" + writer.HTMLEncode(c.Bin) + "</td>");
        sb.Append("</tr>");
      }

      if (!string.IsNullOrEmpty(c.Pcn))
      {
        sb.Append("<tr class='small' valign='top' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>PCN:</td>");
        sb.Append("<td>" + writer.HTMLEncode(c.Pcn) + "</td>");
        sb.Append("</tr>");
      }


      sb.Append("<tr class='small' valign='top' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Eligibility Date:</td>");
      // The eligibility and expiration dates come from the entity rather than the XML and are
      // formatted with the current culture's short date pattern.
      if (entity.EligibilityDate.HasValue)
      {
        sb.Append("<td>" + writer.HTMLEncode(entity.EligibilityDate.ToShortDateString()) + "</td>");
      }
      else
      {
        sb.Append("<td>&nbsp;</td>");
      }
      sb.Append("</tr>");


      sb.Append("<tr class='small' valign='top' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Expiration Date:</td>");
      if (entity.ExpirationDate != null)
      {
        sb.Append("<td>" + writer.HTMLEncode(entity.ExpirationDate.ToShortDateString()) + "</td>");
      }
      else
      {
        sb.Append("<td>&nbsp;</td>");
      }
      sb.Append("</tr>");

      sb.Append("<tr class='small' valign='top' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Retail Pharmacy Eligible:</td>");
      // The pharmacy and mail-order flags always produce a row with either "Yes" or "No". A false
      // value and an absent flag look the same here.
      if (c.PharmacyEligibility)
      {
        sb.Append("<td>Yes</td>");
      }
      else
      {
        sb.Append("<td>No</td>");
      }

      sb.Append("</tr>");

      sb.Append("<tr class='small' valign='top' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Mail Order Eligible:</td>");
      if (c.MailOrderEligibility)
      {
        sb.Append("<td>Yes</td>");
      }
      else
      {
        sb.Append("<td>No</td>");
      }
      sb.Append("</tr>");

      // Selects every eligibility element anywhere in the document, not only those under the
      // coverage element used above. Each one produces its own captioned section in document
      // order, and no eligibility elements means no sections.
      XmlNodeList nodes = doc.SelectNodes("//eligibility");
      foreach (XmlNode node in nodes)
      {
        // A missing attribute becomes an empty string, so the checks below can treat missing and
        // empty alike and skip the row.
        string serviceType = (node.Attributes["serviceType"] == null ? "" : node.Attributes["serviceType"].Value);
        string coverageType = (node.Attributes["coverageType"] == null ? "" : node.Attributes["coverageType"].Value);
        string insuranceType = (node.Attributes["insuranceType"] == null ? "" : node.Attributes["insuranceType"].Value);
        string planCoverageDescription = (node.Attributes["planCoverageDescription"] == null ? "" : node.Attributes["planCoverageDescription"].Value);
        string monetaryAmount = (node.Attributes["monetaryAmount"] == null ? "" : node.Attributes["monetaryAmount"].Value);
        string organizationName = (node.Attributes["organizationName"] == null ? "" : node.Attributes["organizationName"].Value);
        string DEA = (node.Attributes["DEA"] == null ? "" : node.Attributes["DEA"].Value);

        // For this service type the caption comes from the message texts instead. A messageText of
        // exactly "LTC" or "SPECIALTY PHARMACY" replaces it, and if both appear the one read last
        // wins. Any other text leaves the original value in the caption.
        if (serviceType == "Specialty Pharmacy or LTC (See MSG segment)")
        {
          foreach (XmlNode subNode in node.ChildNodes)
          {
            foreach (XmlNode subSubNode in subNode.ChildNodes)
            {
              // Only children of a messageTexts element are considered. Both checks run inside the
              // inner loop, so other child elements are walked but produce nothing.
              if (subNode.Name == "messageTexts")
              {
                if (subSubNode.Name == "messageText")
                {
                  if (!string.IsNullOrEmpty(subSubNode.InnerText))
                  {
                    if (subSubNode.InnerText == "LTC")
                    {
                      serviceType = "LTC";
                    }

                    if (subSubNode.InnerText == "SPECIALTY PHARMACY")
                    {
                      serviceType = "Specialty Pharmacy";
                    }
                  }
                }
              }
            }
          }
        }

        sb.Append("<tr class='small' valign='top' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);' style='vertical-align:bottom' rowspan='2'>");
        // The caption is the possibly renamed service type followed by " Eligibility", for example
        // "LTC Eligibility".
        sb.Append("<td style='text-align:center' nowrap colspan='2'><div class='caption'>" + writer.HTMLEncode(serviceType) + " Eligibility</div></td>");
        sb.Append("</tr>");

        // The coverage type row is always emitted, with a blank cell when the attribute is absent.
        // The later per-eligibility rows appear only when their attribute has a value.
        sb.Append("<tr class='small' valign='top' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Coverage Type:</td>");
        if (!string.IsNullOrEmpty(coverageType))
        {
          sb.Append("<td>" + writer.HTMLEncode(coverageType) + "</td>");
        }
        else
        {
          sb.Append("<td>&nbsp;</td>");
        }
        sb.Append("</tr>");


        if (!string.IsNullOrEmpty(insuranceType))
        {
          sb.Append("<tr class='small' valign='top' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Insurance Type:</td>");
          sb.Append("<td>" + writer.HTMLEncode(insuranceType) + "</td>");
          sb.Append("</tr>");
        }

        if (!string.IsNullOrEmpty(planCoverageDescription))
        {
          sb.Append("<tr class='small' valign='top' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Plan Coverage Description:</td>");
          sb.Append("<td>" + writer.HTMLEncode(planCoverageDescription) + "</td>");
          sb.Append("</tr>");
        }


        if (!string.IsNullOrEmpty(monetaryAmount))
        {
          sb.Append("<tr class='small' valign='top' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Monetary Amount:</td>");
          sb.Append("<td>" + writer.HTMLEncode(monetaryAmount) + "</td>");
          sb.Append("</tr>");
        }

        if (!string.IsNullOrEmpty(organizationName))
        {
          sb.Append("<tr class='small' valign='top' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Organization Name:</td>");
          sb.Append("<td>" + writer.HTMLEncode(organizationName) + "</td>");
          sb.Append("</tr>");
        }

        if (!string.IsNullOrEmpty(DEA))
        {
          sb.Append("<tr class='small' valign='top' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>DEA:</td>");
          sb.Append("<td>" + writer.HTMLEncode(DEA) + "</td>");
          sb.Append("</tr>");
        }

        // Every non-empty messageText under messageTexts becomes its own Message row, including a
        // text already used above to rename the caption.
        foreach (XmlNode subNode in node.ChildNodes)
        {
          foreach (XmlNode subSubNode in subNode.ChildNodes)
          {
            if (subNode.Name == "messageTexts")
            {
              if (subSubNode.Name == "messageText")
              {
                if (!string.IsNullOrEmpty(subSubNode.InnerText))
                {
                  sb.Append("<tr class='small' valign='top' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Message:</td>");
                  sb.Append("<td>" + writer.HTMLEncode(subSubNode.InnerText) + "</td>");
                  sb.Append("</tr>");
                }
              }
            }
          }
        }

        // The element names subcriberDates and subcriberDate are matched exactly as spelled. Each
        // subcriberDate can add an Effective Date row and an Expiration Date row, and both values
        // are printed as raw attribute strings rather than parsed dates.
        foreach (XmlNode subNode in node.ChildNodes)
        {
          foreach (XmlNode subSubNode in subNode.ChildNodes)
          {
            if (subNode.Name == "subcriberDates")
            {
              if (subSubNode.Name == "subcriberDate")
              {
                if (subSubNode.Attributes["EffectiveDate"] != null)
                {
                  if (!string.IsNullOrEmpty(subSubNode.Attributes["EffectiveDate"].Value))
                  {
                    sb.Append("<tr class='small' valign='top' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Effective Date:</td>");
                    sb.Append("<td>" + writer.HTMLEncode(subSubNode.Attributes["EffectiveDate"].Value) + "</td>");
                    sb.Append("</tr>");
                  }
                }

                if (subSubNode.Attributes["ExpirationDate"] != null)
                {
                  if (!string.IsNullOrEmpty(subSubNode.Attributes["ExpirationDate"].Value))
                  {
                    sb.Append("<tr class='small' valign='top' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Expiration Date:</td>");
                    sb.Append("<td>" + writer.HTMLEncode(subSubNode.Attributes["ExpirationDate"].Value) + "</td>");
                    sb.Append("</tr>");
                  }
                }
              }
            }
          }
        }

      }

      sb.Append("<tr class='small' valign='top' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);' style='vertical-align:bottom' rowspan='2'>");
      sb.Append("<td style='text-align:center' nowrap colspan='2'><div class='caption'>Formulary References</div></td>");
      sb.Append("</tr>");

      // The cell stays open here because the ID and its status suffix are appended separately
      // before "</td></tr>".
      sb.Append("<tr class='small' valign='top' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Formulary ID:</td><td>");
      if (!string.IsNullOrEmpty(entity.FormularyID))
      {
        sb.Append(writer.HTMLEncode(entity.FormularyID));

        // An empty org Guid means the reference has no matching downloaded org yet, and the
        // wording depends on the entity's age. TotalDays is fractional: an entity last modified
        // 1.5 days ago shows "(processing)", one modified 3 days ago shows "(not available)".
        if (entity.FormularyOrgUid == Guid.Empty)
        {
          if ((DateTime.Now - entity.LastModifiedDate).TotalDays > 2)
          {
            sb.Append(" (not available)");
          }
          else
          {
            sb.Append(" (processing)");
          }
        }
        else
        {
          // Once linked, the suffix is the org's last download date, converted to UTC before being
          // shortened. A late-evening local time can therefore show the following day.
          sb.Append(" (" + entity.FormularyOrg.LastDownloadedDate.ToUniversalTime().ToShortDateString() + ")");
        }
      }
      else
      {
        sb.Append("&nbsp;");
      }
      sb.Append("</td></tr>");

      // The alternatives reference follows the same pattern as the formulary ID: the encoded ID,
      // then the processing or not-available status from the entity's age, or the linked org's
      // download date.
      sb.Append("<tr class='small' valign='top' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Alternatives ID:</td><td>");
      if (!string.IsNullOrEmpty(entity.AlternativesID))
      {
        sb.Append(writer.HTMLEncode(entity.AlternativesID));
        if (entity.FormularyAlternativesOrgUid == Guid.Empty)
        {
          if ((DateTime.Now - entity.LastModifiedDate).TotalDays > 2)
          {
            sb.Append(" (not available)");
          }
          else
          {
            sb.Append(" (processing)");
          }
        }
        else
        {
          sb.Append(" (" + entity.FormularyAlternativesOrg.LastDownloadedDate.ToUniversalTime().ToShortDateString() + ")");
        }
      }
      else
      {
        sb.Append("&nbsp;");
      }
      sb.Append("</td></tr>");

      // The copay reference follows the same ID, status and download-date pattern, using its own
      // org Guid and org.
      sb.Append("<tr class='small' valign='top' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Copay ID:</td><td>");
      if (!string.IsNullOrEmpty(entity.CopayID))
      {
        sb.Append(writer.HTMLEncode(entity.CopayID));
        if (entity.FormularyCopayOrgUid == Guid.Empty)
        {
          if ((DateTime.Now - entity.LastModifiedDate).TotalDays > 2)
          {
            sb.Append(" (not available)");
          }
          else
          {
            sb.Append(" (processing)");
          }
        }
        else
        {
          sb.Append(" (" + entity.FormularyCopayOrg.LastDownloadedDate.ToUniversalTime().ToShortDateString() + ")");
        }
      }
      else
      {
        sb.Append("&nbsp;");
      }
      sb.Append("</td></tr>");

      // The coverage reference follows the same pattern again. Its status suffix depends only on
      // FormularyCoverageOrgUid and the shared LastModifiedDate.
      sb.Append("<tr class='small' valign='top' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Coverage ID:</td><td>");
      if (!string.IsNullOrEmpty(entity.CoverageID))
      {
        sb.Append(writer.HTMLEncode(entity.CoverageID));
        if (entity.FormularyCoverageOrgUid == Guid.Empty)
        {
          if ((DateTime.Now - entity.LastModifiedDate).TotalDays > 2)
          {
            sb.Append(" (not available)");
          }
          else
          {
            sb.Append(" (processing)");
          }
        }
        else
        {
          sb.Append(" (" + entity.FormularyCoverageOrg.LastDownloadedDate.ToUniversalTime().ToShortDateString() + ")");
        }
      }
      else
      {
        sb.Append("&nbsp;");
      }
      sb.Append("</td></tr>");

      // The table is closed once, after all sections. Every early exit above returns an empty
      // string before any markup exists, so no partial table is ever returned.
      sb.Append("</table>");
      return sb.ToString();
    }
  }
}
