namespace cyviRix.Framework.Context
{
    /// <summary>Gives the current connection of this client.</summary>
    public interface IClientRuntimeContextProvider
    {
        ClientRuntimeContext ClientRuntimeContext { get; }
    }
}
