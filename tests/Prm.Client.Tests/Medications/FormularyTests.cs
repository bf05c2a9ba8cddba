/*
 * Logs a user in through MedsSession, inserts rows into StandInServer's tables and renders three
 * pages by running their script's GetHTML. The pages are a patient's Rx benefits, a formulary
 * organisation's detail with copay summaries, and a drug's formulary status with alternatives.
 * Each test builds the form, sets its data objects and then checks pieces of the returned HTML.
 * The Coverage template's hasCoverage flag, filled with Y or N, chooses between the coverage
 * details and the no-coverage banner.
 */
using System;
using cyviRix.FrameworkBO.Util.RxFDB;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI;
using cyviRix.Prm.Client.UI.FNC;
using cyviRix.Prm.Client.UI.PrmGeneralControls.FNC.eRx;
using cyviRix.Prm.Client.UI.PrmGeneralForms.Edit;
using Xunit;
using static Prm.Client.Tests.Medications.MedsSession;

namespace Prm.Client.Tests.Medications
{
    /// <summary>Rx benefits, a formulary's details and a drug's formulary status, from their hosts.</summary>
    [Collection("WinForms")]
    public class FormularyTests
    {
        /// <summary>
        /// {0} takes the coverage flag. City, state and zip are empty so the test can check that no
        /// address separator is written.
        /// </summary>
        private const string Coverage = "<eligibilityResponse><coverage hasCoverage='{0}' subscriberLastName='Doe' subscriberFirstName='Jane' city='' state='' zip=''"
            + " dob='19800115' gender='F' payor='Acme PBM' bin='610014' pharmacyEligibility='Y' mailOrderEligibility='N'/>"
            + "<eligibility serviceType='88' organizationName='Acme Retail'><messageTexts><messageText>LTC</messageText></messageTexts></eligibility></eligibilityResponse>";

        [Fact]
        public void RxBenefitsShowTheCoverageOrTheNoCoverageBanner()
        {
            LogIn();
            Guid formulary = Insert(typeof(FormularyOrg), "Name", "Acme Formulary", "LastDownloadedDate", new DateTime(2026, 1, 5));
            // The covered row carries formulary ID, organisation and interchange number; the
            // uncovered row has only coverage XML and a modification date.
            Guid covered = Insert(typeof(PatienteRxEligibility), "CoverageXML", string.Format(Coverage, "Y"), "FormularyID", "F100",
                "FormularyOrgUid", formulary, "InterchangeControlNumber", "000123", "LastDownloadedDateTime", DateTime.Now, "LastModifiedDate", DateTime.Now);
            Guid uncovered = Insert(typeof(PatienteRxEligibility), "CoverageXML", string.Format(Coverage, "N"), "LastModifiedDate", DateTime.Now);
            using (var form = new PrmFormBrowser())
            {
                var control = new ControleRxPatientEligibility(form);
                form.Controls.Add(control);
                control.PatienteRxEligibility = form.ObjectContext.GetObjectFromTable<PatienteRxEligibility>(covered);
                string html = (string)Run(control.Browser.axWebBrowser, "cyviRix.RxBenefits.GetHTML()");
                Assert.DoesNotContain("no benefits coverage", html);
                Assert.Contains("Doe, Jane", html);
                Assert.Contains("Acme PBM", html);
                Assert.Contains("610014", html);
                Assert.Contains("ICN# 000123", html);
                Assert.Contains("Acme Retail", html);
                // With the address fields empty, the name's ", " must be the only one in the page.
                Assert.DoesNotContain(", ", html.Replace("Doe, Jane", ""));
                Assert.Contains("F100", html);

                // Switching to the row with hasCoverage N must turn the output into the banner.
                control.PatienteRxEligibility = form.ObjectContext.GetObjectFromTable<PatienteRxEligibility>(uncovered);
                Assert.Contains("Patient has no benefits coverage for the selection!", (string)Run(control.Browser.axWebBrowser, "cyviRix.RxBenefits.GetHTML()"));
            }
        }

        [Fact]
        public void FormularyDetailShowsItsStatusesAndTheCopaySummaryInEffect()
        {
            LogIn();
            // Preferred has sort value 1 and On Formulary 2.
            Guid preferred = Insert(typeof(ListFormularyStatus), "Name", "Preferred", "PreferredSort", 1);
            Guid onFormulary = Insert(typeof(ListFormularyStatus), "Name", "On Formulary", "PreferredSort", 2);
            // The organisation gives On Formulary as its unlisted-brand status, and the detail is
            // expected to show that name.
            Guid org = Insert(typeof(FormularyOrg), "Name", "Acme Formulary", "UnlistedBrandFormularyStatusUid", onFormulary, "Notes", "Quarterly list");
            Guid copayOrg = Guid.NewGuid();
            // The copay organisation is reached only through the account's primary insurance; its
            // GUID has no row of its own.
            Guid account = Insert(typeof(ViewPrimaryInsurance), "FormularyCopayOrgUid", copayOrg);
            // Summaries dated a month ago are in effect. The one dated a month ahead is not, so
            // its Tier 9 must not appear.
            DateTime current = DateTime.Today.AddMonths(-1);
            Insert(typeof(FormularyCopaySummary), "FormularyCopayOrgUid", copayOrg, "ListEffectiveDate", current, "PharmacyType", "M",
                "FormularyProdFormuStatUid", preferred, "ProductType", "3", "FlatCopayAmount", "5", "DaysSupplyPerCopay", "90");
            // A 0.2 rate with a minimum of 10 is expected as "20% (Min:$10)"; the flat 5 per 90
            // days above becomes "$5, 90 Days Supply".
            Insert(typeof(FormularyCopaySummary), "FormularyCopayOrgUid", copayOrg, "ListEffectiveDate", current, "PharmacyType", "R",
                "FormularyProdFormuStatUid", onFormulary, "ProductType", "2", "PercentCopayRate", "0.2", "MinimumCopay", "10");
            Insert(typeof(FormularyCopaySummary), "FormularyCopayOrgUid", copayOrg, "ListEffectiveDate", DateTime.Today.AddMonths(1), "PharmacyType", "R",
                "FormularyProdFormuStatUid", preferred, "ProductType", "2", "CopayTier", "9");
            // This summary has no status uid; the assert further down expects the Single Source
            // Brand text after the copay that has one.
            Insert(typeof(FormularyCopaySummary), "FormularyCopayOrgUid", copayOrg, "ListEffectiveDate", current, "PharmacyType", "R",
                "ProductType", "1", "FlatCopayAmount", "7");
            using (var form = new FormFormularyOrg())
            using (var note = new ControlNoteBase())
            {
                form.FormularyOrg = form.ObjectContext.GetObjectFromTable<FormularyOrg>(org);
                // The detail finds the copay summaries through the note's visit, whose account
                // leads to the copay organisation.
                note.LoadDataObject(note.ObjectContext.GetObjectFromTable<Visit>(Insert(typeof(Visit), "AccountUid", account)));
                form.VisitNoteBase = note;
                string html = (string)Run(form.WebBrowser.axWebBrowser, "cyviRix.FormularyOrgDetail.GetHTML()");
                Assert.Contains("Formulary Acme Formulary", html);
                Assert.Contains("On Formulary", html);
                Assert.Contains("Quarterly list", html);
                Assert.Contains("20% (Min:$10)", html);
                Assert.Contains("$5, 90 Days Supply", html);
                // Pharmacy type R text must come before type M.
                Assert.True(html.IndexOf("20% (Min:$10)") < html.IndexOf("$5, 90 Days Supply"), "retail before mail order");
                Assert.True(html.IndexOf("20% (Min:$10)") < html.IndexOf("Single Source Brand"), "a copay without a status after one with it");
                Assert.DoesNotContain("Tier 9", html);
            }
        }

        [Fact]
        public void DrugFormularyStatusShowsTheDrugAndItsAlternatives()
        {
            Guid user = LogIn();
            Guid alternativesOrg = Guid.NewGuid();
            Guid eligibility = Insert(typeof(PatienteRxEligibility), "CoverageXML", string.Format(Coverage, "Y"), "LastModifiedDate", DateTime.Now);
            // Coverage gender M against the coverage XML's gender F is what the page should mark
            // as not met.
            Insert(typeof(ViewFindDispensable), "MEDID", 4711, "DescDisplay", "Lipitor 20 mg tablet", "DisplayFormularyStatusToolTop", "Non-Formulary",
                "CoverageFactors", "Prior authorization", "CoverageGender", "M");
            // AlternativeOfMEDID links this row to 4711, and its FormularyAlternativesOrgUid
            // matches the DrugItem's, so it is listed as an alternative.
            Insert(typeof(ViewFindDispensable), "MEDID", 4712, "DescDisplay", "atorvastatin 20 mg tablet", "DisplayFormularyStatusToolTop", "Preferred",
                "DisplayFormularyDrugSource", "Acme Alternatives", "AlternativeOfMEDID", 4711, "FormularyAlternativesOrgUid", alternativesOrg);
            using (var form = new FormFormularyProduct())
            {
                // The DrugItem picks the drug by MEDID, the patient's eligibility and the
                // alternatives organisation the page looks up.
                form.DrugItem = new DrugItem { MEDID = 4711, PatienteRxEligibilityUid = eligibility, FormularyAlternativesOrgUid = alternativesOrg };
                string html = (string)Run(form.WebBrowser.axWebBrowser, "cyviRix.FormularyProductDetail.GetHTML()");
                Assert.Contains("Formulary Lipitor 20 mg tablet", html);
                Assert.Contains("Prior authorization", html);
                Assert.Contains("Gender M only <span style='color:red'>(not met)</span>", html);
                Assert.Contains("Formulary Related Alternatives", html);
                Assert.Contains("atorvastatin 20 mg tablet", html);
                Assert.Contains("Acme Alternatives", html);
            }
        }
    }
}
