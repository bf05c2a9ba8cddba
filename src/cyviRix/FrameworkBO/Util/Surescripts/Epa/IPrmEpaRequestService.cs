namespace cyviRix.FrameworkBO.Util.Surescripts.Epa
{
    /// <summary>The client's electronic prior authorization (ePA) requests; nothing in this fragment calls it.</summary>
    public interface IPrmEpaRequestService
    {
    }
}
