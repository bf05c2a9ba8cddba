namespace cyviRix.Prm.Client.UI.Mobile.RoutingClasses
{
    /// <summary>A page of the mobile service, named by its route below the service's address.</summary>
    public abstract class MobileRoute
    {
        public abstract string Route { get; }
    }
}
