namespace cyviRix.Framework.Context
{
    /// <summary>A context paired with an application server: the server its calls go to.</summary>
    public interface IPRMServerPairContext
    {
        PRMServerContext Server { get; }
    }
}
