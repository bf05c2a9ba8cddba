namespace cyviRix.Prm.Client.Interfaces
{
    /// <summary>Restricted-chart access checks; nothing in this fragment calls it.</summary>
    public interface IPrmChartAccessUtilities
    {
    }
}
