using cyviRix.Prm.Client.Interfaces;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>Patient history helpers; nothing in this fragment calls it.</summary>
    public class PrmPatientHistoryUtil : IPrmPatientHistoryUtil
    {
    }
}
