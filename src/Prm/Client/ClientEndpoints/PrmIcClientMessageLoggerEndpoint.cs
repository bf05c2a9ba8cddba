/*
 * Forwards message-log queries through the synchronous task client, passing the method name and
 * any criteria and returning the typed result.
 */
using cyviRix.FrameworkBO.Interfaces.ClientEndpoints;
using cyviRix.FrameworkBO.InteliChart;
using cyviRix.Prm.Client.Interfaces;
using System.Collections.Generic;

namespace Prm.Client.ClientEndpoints
{
    public class PrmIcClientMessageLoggerEndpoint : IIcClientMessageLoggerEndpoint
    {
        private readonly IPrmSyncTaskManagerClient<IIcClientMessageLoggerEndpoint> _prmSyncTaskManagerClient;

        /// <summary>
        /// The constructor takes the concrete PrmSyncTaskManagerClient rather than its interface,
        /// so whatever builds this endpoint must supply that class.
        /// </summary>
        public PrmIcClientMessageLoggerEndpoint(PrmSyncTaskManagerClient<IIcClientMessageLoggerEndpoint> prmSyncTaskManagerClient)
        {
            _prmSyncTaskManagerClient = prmSyncTaskManagerClient;
        }
        public List<IcMessageLogDto> SelectIcMessageLog(IcMessageLogSelectionCriteria criteria)
        {
            return _prmSyncTaskManagerClient.StartSyncTaskWithMethod<List<IcMessageLogDto>>("SelectIcMessageLog", criteria);
        }

        public List<(string Message, int Count)> GetDistinctListOfMessages()
        {
            // No arguments follow the name, so the params array reaching the task client is empty.
            return _prmSyncTaskManagerClient.StartSyncTaskWithMethod<List<(string Message, int Count)>>("GetDistinctListOfMessages");
        }

        public int GetTotalCountOfMessages()
        {
            return _prmSyncTaskManagerClient.StartSyncTaskWithMethod<int>("GetTotalCountOfMessages");
        }
    }
}
