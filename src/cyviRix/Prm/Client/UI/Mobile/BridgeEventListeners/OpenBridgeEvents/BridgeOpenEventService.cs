using cyviRix.Prm.Client.Interfaces.Mobile.BridgeEventListeners;

namespace cyviRix.Prm.Client.UI.Mobile.BridgeEventListeners.OpenBridgeEvents
{
    /// <summary>Handles the "open" events of the mobile pages' bridge; nothing in this fragment raises one.</summary>
    public class BridgeOpenEventService : IBridgeOpenEventService
    {
    }
}
