// Stand-in for the Neo ORM (third-party, not served by any registry): the asynchronous reads of an
// object context, which screens that load off the UI thread take instead of the context itself.
using System.Threading.Tasks;

namespace Neo.Core
{
    public interface IObjectContextAsync
    {
        /// <summary>
        /// The first object of the named fetch (stored procedure) run with the named arguments
        /// ("@name", value, ...), or null, read off the calling thread.
        /// </summary>
        Task<T> GetObjectAsync<T>(string name, params object[] parameters) where T : EntityObject;
    }
}
