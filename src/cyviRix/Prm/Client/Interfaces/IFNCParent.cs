using cyviRix.Prm.BusinessObject.Interfaces;

namespace cyviRix.Prm.Client.Interfaces
{
    /// <summary>
    /// A window that writes a visit note; the note's pages and panels reach the note through it.
    /// </summary>
    public interface IFNCParent
    {
        /// <summary>The note written.</summary>
        IVisitNote VisitNote { get; }

        /// <summary>True when parts of the chart restricted for the user are hidden.</summary>
        bool EnforceVisitSecurity { get; }

        /// <summary>The parts of the chart restricted for the user.</summary>
        IRestrictedPatientChart RestrictedPatientChart { get; }
    }
}
