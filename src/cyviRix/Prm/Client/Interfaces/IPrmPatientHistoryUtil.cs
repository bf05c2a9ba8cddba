namespace cyviRix.Prm.Client.Interfaces
{
    /// <summary>Patient history helpers; nothing in this fragment calls it.</summary>
    public interface IPrmPatientHistoryUtil
    {
    }
}
