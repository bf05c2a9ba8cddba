using System;

namespace cyviRix.Prm.Client.Interfaces
{
    /// <summary>Told the outcome of each document of a print run.</summary>
    public interface IPrintActionCompletionHandler
    {
        void PrintActionCompleted(Guid uid);

        void PrintActionFailed(Guid uid, ActionResult actionRequest);
    }
}
