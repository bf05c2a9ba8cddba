using System.Collections.Generic;
using cyviRix.FrameworkBO.InteliChart;

namespace cyviRix.FrameworkBO.Interfaces.ClientEndpoints
{
    /// <summary>The log of the application server's exchanges with the patient portal.</summary>
    public interface IIcClientMessageLoggerEndpoint
    {
        List<IcMessageLogDto> SelectIcMessageLog(IcMessageLogSelectionCriteria criteria);

        List<(string Message, int Count)> GetDistinctListOfMessages();

        int GetTotalCountOfMessages();
    }
}
