using System.Threading.Tasks;

namespace cyviRix.Prm.Client.Interfaces
{
    /// <summary>Carries calls of the endpoint interface <typeparamref name="T"/> (a method name and its arguments) to the application server.</summary>
    public interface IPrmSyncTaskManagerClient<T>
    {
        TR StartSyncTaskWithMethod<TR>(string method, params object[] parameters);

        Task<object> StartAsync(string method, params object[] parameters);

        object StartSync(string method, params object[] parameters);
    }
}
