using cyviRix.Prm.BusinessObject;

namespace cyviRix.Prm.Client.Interfaces
{
    /// <summary>
    /// A visit note as the screens opened from it see it.
    /// </summary>
    public interface IVisitNoteBase
    {
        /// <summary>The primary insurance of the visit's account, or null.</summary>
        ViewPrimaryInsurance ViewPrimaryInsurance { get; }
    }
}
