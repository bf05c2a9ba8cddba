using cyviRix.Prm.Client.Interfaces;

namespace cyviRix.FrameworkBO.Interfaces.Util
{
    /// <summary>Drug lookups for prescribing; nothing in this fragment calls it.</summary>
    public class RxDrugService : IRxDrugService
    {
    }
}
