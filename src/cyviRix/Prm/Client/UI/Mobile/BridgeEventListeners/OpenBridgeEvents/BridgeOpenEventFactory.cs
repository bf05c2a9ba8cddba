using cyviRix.Prm.Client.Interfaces.Mobile.BridgeEventListeners;

namespace cyviRix.Prm.Client.UI.Mobile.BridgeEventListeners.OpenBridgeEvents
{
    /// <summary>Makes the "open" events of the mobile pages' bridge; nothing in this fragment asks for one.</summary>
    public class BridgeOpenEventFactory : IBridgeOpenEventFactory
    {
    }
}
