using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.FNC
{
    /// <summary>
    /// The visit note a medication is looked at from.
    /// </summary>
    public class VisitNote : PrmUserControl
    {
    }
}
