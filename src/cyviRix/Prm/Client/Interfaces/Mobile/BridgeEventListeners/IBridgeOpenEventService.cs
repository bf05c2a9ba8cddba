namespace cyviRix.Prm.Client.Interfaces.Mobile.BridgeEventListeners
{
    /// <summary>Handles the "open" events of the mobile pages' bridge; nothing in this fragment raises one.</summary>
    public interface IBridgeOpenEventService
    {
    }
}
