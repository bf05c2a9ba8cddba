namespace cyviRix.Prm.Client.Interfaces
{
    /// <summary>Hands out the client's services by the type asked for.</summary>
    public interface IPrmDependencyService
    {
        T GetInstance<T>() where T : class;
    }
}
