using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using cyviRix.Framework.NeoWrapper;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Interfaces;
using Neo.Core;

namespace cyviRix.FrameworkBO.Interfaces.Util
{
    /// <summary>Loads the find tables in use (the active rows of the ViewFindTable view) from the database.</summary>
    public class PRMReadXmlFindAttributesService : IReadXmlFindAttributesService
    {
        private List<ViewFindTable> findTables;

        /// <summary>Loads the find tables in the background: the first time, and again when <paramref name="reload"/> is set.</summary>
        public Task LoadFindTableFromDb(bool reload)
        {
            if (findTables != null && !reload)
            {
                return Task.FromResult(true);
            }
            return Task.Run(() =>
            {
                var context = new ObjectContext(ObjectContextFactory.DataStore);
                findTables = new ViewFindTableFactory(context).Find("Inactive = {0}", false).ToList();
            });
        }
    }
}
