/*
 * Shows the employment's company name and occupation. On OK it links the employment to a company
 * whose Name equals the trimmed employer text. When none matches, it first creates a company and
 * an employer record for it, then saves the context.
 */
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.PrmGeneralForms.Edit
{
    /// <summary>
    /// Edits a person's employment: the employer (found by name among the companies, or made as a
    /// new employer) and the occupation; OK saves the employment's context.
    /// </summary>
    public class FormPersonEmployer : FormTextFields
    {
        private readonly PersonEmployer employment;
        private readonly TextBox textEmployer;
        private readonly TextBox textOccupation;

        public FormPersonEmployer(PrmDataObject dataObject)
            : base("Employer", 180)
        {
            employment = (PersonEmployer)dataObject.GO;
            textEmployer = AddField("Employer", "textEmployer", employment.Corporation == null ? "" : employment.Corporation.Name);
            textOccupation = AddField("Occupation", "textOccupation", employment.Occupation);
        }

        protected override void Save()
        {
            string name = textEmployer.Text.Trim();
            // The match is exact on the trimmed text, and when several companies share the name
            // the first one found is used.
            Corporation company = new CorporationFactory(employment.Context).FindFirst("Name = {0}", name);
            if (company == null)
            {
                company = employment.Context.CreateObject<Corporation>();
                company.Name = name;
                // The new employer record is keyed by the new company's uid, which then also
                // becomes EmployerUid below.
                new EmployerFactory(employment.Context).CreateObject(company.CorporationUid);
            }
            employment.EmployerUid = company.CorporationUid;
            employment.Occupation = textOccupation.Text.Trim();
            employment.Context.SaveChanges(true);
        }
    }
}
