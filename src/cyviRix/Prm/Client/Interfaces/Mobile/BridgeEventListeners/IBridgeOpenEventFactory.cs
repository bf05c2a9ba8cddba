namespace cyviRix.Prm.Client.Interfaces.Mobile.BridgeEventListeners
{
    /// <summary>Makes the "open" events of the mobile pages' bridge; nothing in this fragment asks for one.</summary>
    public interface IBridgeOpenEventFactory
    {
    }
}
