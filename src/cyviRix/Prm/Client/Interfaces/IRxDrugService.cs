namespace cyviRix.Prm.Client.Interfaces
{
    /// <summary>Drug lookups for prescribing; nothing in this fragment calls it.</summary>
    public interface IRxDrugService
    {
    }
}
