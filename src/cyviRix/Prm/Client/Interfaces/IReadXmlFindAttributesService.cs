using System.Threading.Tasks;

namespace cyviRix.Prm.Client.Interfaces
{
    /// <summary>Loads the find tables' attributes (which tables exist, their columns) from the database.</summary>
    public interface IReadXmlFindAttributesService
    {
        Task LoadFindTableFromDb(bool reload);
    }
}
