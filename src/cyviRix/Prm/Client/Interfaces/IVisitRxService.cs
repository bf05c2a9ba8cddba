namespace cyviRix.Prm.Client.Interfaces
{
    /// <summary>A visit's prescriptions; nothing in this fragment calls it.</summary>
    public interface IVisitRxService
    {
    }
}
