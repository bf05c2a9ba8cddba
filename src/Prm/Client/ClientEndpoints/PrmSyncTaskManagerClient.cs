/*
 * Turns a method name and arguments into a call on the static SyncTaskManagerClient, adding
 * typeof(T) as the target type and the server from the current runtime context. The three methods
 * differ in the static call used and the type of the result.
 */
using cyviRix.Framework.Service;

using cyviRix.Prm.Client.Interfaces;
using System;
using Prm.Client;
using cyviRix.Framework.Context;
using System.Threading.Tasks;

namespace Prm.Client.ClientEndpoints
{
    public class PrmSyncTaskManagerClient<T> : IPrmSyncTaskManagerClient<T>
    {
        readonly IClientRuntimeContextProvider clientRuntimeContextProvider;

        public PrmSyncTaskManagerClient(IClientRuntimeContextProvider clientRuntimeContextProvider)
        {
            this.clientRuntimeContextProvider = clientRuntimeContextProvider;
        }

        public TR StartSyncTaskWithMethod<TR>(string method, params object[] parameters)
        {
            // The context is read and cast on each call, so it must implement
            // IPRMServerPairContext by then or the cast throws.
            return SyncTaskManagerClient.StartSyncTaskWithMethod<TR>(((IPRMServerPairContext)clientRuntimeContextProvider.ClientRuntimeContext).Server, typeof(T), method, parameters);
        }

        public async Task<object> StartAsync(string method, params object[] parameters)
        {
            // StartAsync's result must be a Task<object>, or the cast throws before any await.
            return await (Task<object>)SyncTaskManagerClient.StartAsync(((IPRMServerPairContext)clientRuntimeContextProvider.ClientRuntimeContext).Server, typeof(T), method, parameters);
        }

        public object StartSync(string method, params object[] parameters)
        {
            return SyncTaskManagerClient.StartSync(((IPRMServerPairContext)clientRuntimeContextProvider.ClientRuntimeContext).Server, typeof(T), method, parameters);
        }
    }
}
