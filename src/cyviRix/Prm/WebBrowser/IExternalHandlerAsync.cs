using System.Threading.Tasks;

namespace cyviRix.Prm.WebBrowser
{
    /// <summary>A script handler that loads its data after it is registered; its host runs <see cref="LoadDataAsync"/>.</summary>
    public interface IExternalHandlerAsync : IExternalHandler
    {
        /// <summary>Loads what the page shows; runs on the UI thread.</summary>
        Task LoadDataAsync();

        /// <summary>True once the handler is being disposed.</summary>
        bool IsShuttingDown { get; }
    }
}
