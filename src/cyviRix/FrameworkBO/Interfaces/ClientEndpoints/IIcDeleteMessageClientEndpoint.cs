/*
 * Declares one call that deletes a portal message, taking a request and returning a response.
 */
using cyviRix.FrameworkBO.InteliChart.Models;

namespace cyviRix.FrameworkBO.Interfaces.ClientEndpoints
{
    /// <summary>Deletes patient-portal messages.</summary>
    public interface IIcDeleteMessageClientEndpoint
    {
        IcDeleteMessageResponse DeleteMessage(IcDeleteMessageRequest request);
    }
}
