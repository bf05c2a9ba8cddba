namespace cyviRix.FrameworkBO.Util.Surescripts.Epa
{
    /// <summary>What the client's electronic prior authorization (ePA) requests share; nothing in this fragment calls it.</summary>
    public interface IPrmEpaCommonService
    {
    }
}
