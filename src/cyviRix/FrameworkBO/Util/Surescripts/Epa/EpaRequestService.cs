namespace cyviRix.FrameworkBO.Util.Surescripts.Epa
{
    /// <summary>Sends electronic prior authorization (ePA) requests to Surescripts; nothing in this fragment calls it.</summary>
    public class EpaRequestService
    {
    }
}
