using System;

namespace cyviRix.FrameworkBO.Util.RxFDB
{
    /// <summary>
    /// A drug chosen in the drug search, with the formulary lists and eligibility it was looked
    /// up for.
    /// </summary>
    public class DrugItem
    {
        /// <summary>The First Databank medication id.</summary>
        public int MEDID { get; set; }

        /// <summary>The patient's eligibility; Guid.Empty when none.</summary>
        public Guid PatienteRxEligibilityUid { get; set; }

        /// <summary>The formulary vendor; Guid.Empty when none.</summary>
        public Guid FormularyVendorUid { get; set; }

        /// <summary>The formulary identifier; Guid.Empty when none.</summary>
        public Guid FormularyIdentifierUid { get; set; }

        /// <summary>The formulary list; Guid.Empty when none.</summary>
        public Guid FormularyOrgUid { get; set; }

        /// <summary>The alternatives list; Guid.Empty when none.</summary>
        public Guid FormularyAlternativesOrgUid { get; set; }

        /// <summary>The copay list; Guid.Empty when none.</summary>
        public Guid FormularyCopayOrgUid { get; set; }

        /// <summary>The coverage list; Guid.Empty when none.</summary>
        public Guid FormularyCoverageOrgUid { get; set; }
    }
}
