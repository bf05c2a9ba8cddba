using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Xml;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A dispensable drug as the drug search finds it, with its formulary status, cost and copay for the lists searched.
    /// </summary>
    public class ViewFindDispensable : EntityObject
    {
        /// <summary>
        /// The First Databank medication id.
        /// </summary>
        public int MEDID
        {
            get { return GetColumnValue<int>("MEDID"); }
        }

        /// <summary>
        /// True for a formulary alternative of the drug searched.
        /// </summary>
        public bool IsAlternative
        {
            get { return GetColumnValue<bool>("IsAlternative"); }
        }

        /// <summary>
        /// The drug's name as shown.
        /// </summary>
        public string DescDisplay
        {
            get { return GetColumnValue<string>("DescDisplay"); }
        }

        /// <summary>
        /// The drug's class.
        /// </summary>
        public string ClassDescription
        {
            get { return GetColumnValue<string>("ClassDescription"); }
        }

        /// <summary>
        /// The drug's type (brand, generic, OTC).
        /// </summary>
        public string DrugTypeDesc
        {
            get { return GetColumnValue<string>("DrugTypeDesc"); }
        }

        /// <summary>
        /// The formulary status as shown.
        /// </summary>
        public string DisplayFormularyStatusToolTop
        {
            get { return GetColumnValue<string>("DisplayFormularyStatusToolTop"); }
        }

        /// <summary>
        /// The relative cost as shown.
        /// </summary>
        public string DisplayFormularyCost
        {
            get { return GetColumnValue<string>("DisplayFormularyCost"); }
        }

        /// <summary>
        /// The copay as HTML.
        /// </summary>
        public string HTMLFormularyCopay
        {
            get { return GetColumnValue<string>("HTMLFormularyCopay"); }
        }

        /// <summary>
        /// The drug type as shown.
        /// </summary>
        public string DisplayFormularyDrugType
        {
            get { return GetColumnValue<string>("DisplayFormularyDrugType"); }
        }

        /// <summary>
        /// The drug class as shown.
        /// </summary>
        public string DisplayFormularyDrugClass
        {
            get { return GetColumnValue<string>("DisplayFormularyDrugClass"); }
        }

        /// <summary>
        /// The list the alternative comes from.
        /// </summary>
        public string DisplayFormularyDrugSource
        {
            get { return GetColumnValue<string>("DisplayFormularyDrugSource"); }
        }

        /// <summary>
        /// The coverage factors of the coverage list ("Prior authorization", "Step therapy", ...), separated by ';'.
        /// </summary>
        public string CoverageFactors
        {
            get { return GetColumnValue<string>("CoverageFactors"); }
        }

        /// <summary>
        /// The gender the coverage list limits the drug to ("M", "F"), or empty.
        /// </summary>
        public string CoverageGender
        {
            get { return GetColumnValue<string>("CoverageGender"); }
        }

        /// <summary>
        /// The youngest age the drug is covered for; 0 when not limited.
        /// </summary>
        public int CoverageMinimumAge
        {
            get { return GetColumnValue<int>("CoverageMinimumAge"); }
        }

        /// <summary>
        /// The oldest age the drug is covered for; 0 when not limited.
        /// </summary>
        public int CoverageMaximumAge
        {
            get { return GetColumnValue<int>("CoverageMaximumAge"); }
        }

        /// <summary>
        /// The coverage factors as an HTML list; with the patient's eligibility, a gender or age
        /// limit is marked as met or not by the patient its coverage names.
        /// </summary>
        public string HTMLFormularyCoverageFactors(PatienteRxEligibility eligibility)
        {
            List<string> factors = new List<string>();
            foreach (string factor in (CoverageFactors ?? string.Empty).Split(';'))
            {
                if (factor.Trim().Length > 0)
                {
                    factors.Add(WebUtility.HtmlEncode(factor.Trim()));
                }
            }
            eRxRXBenefitsCoverage patient = null;
            if (eligibility != null && !string.IsNullOrEmpty(eligibility.CoverageXML))
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(eligibility.CoverageXML);
                XmlElement coverage = doc.SelectSingleNode("//coverage") as XmlElement;
                patient = coverage == null ? null : new eRxRXBenefitsCoverage(coverage);
            }
            if (!string.IsNullOrEmpty(CoverageGender))
            {
                factors.Add("Gender " + WebUtility.HtmlEncode(CoverageGender) + " only" + Met(patient, () => string.Equals(patient.Gender, CoverageGender, StringComparison.OrdinalIgnoreCase)));
            }
            if (CoverageMinimumAge > 0 || CoverageMaximumAge > 0)
            {
                string limit = "Age " + (CoverageMinimumAge > 0 ? CoverageMinimumAge.ToString() : "0") + "-" + (CoverageMaximumAge > 0 ? CoverageMaximumAge.ToString() : "");
                DateTime dob = DateTime.MinValue;
                bool dobKnown = patient != null && DateTime.TryParseExact(patient.DOB, new[] { "yyyyMMdd", "yyyy-MM-dd" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out dob);
                factors.Add(limit + Met(dobKnown ? patient : null, () =>
                {
                    int age = DateTime.Today.Year - dob.Year - (dob.Date > DateTime.Today.AddYears(dob.Year - DateTime.Today.Year) ? 1 : 0);
                    return age >= CoverageMinimumAge && (CoverageMaximumAge == 0 || age <= CoverageMaximumAge);
                }));
            }
            return string.Join("<br/>", factors);
        }

        private static string Met(eRxRXBenefitsCoverage patient, Func<bool> met)
        {
            if (patient == null)
            {
                return string.Empty;
            }
            return met() ? " (met)" : " <span style='color:red'>(not met)</span>";
        }
    }
}
