namespace cyviRix.Prm.Client.Interfaces
{
    /// <summary>The outcome of an action that failed.</summary>
    public class ActionResult
    {
        public ActionResult(string resultMessage)
        {
            ResultMessage = resultMessage;
        }

        /// <summary>Why the action failed.</summary>
        public string ResultMessage { get; private set; }
    }
}
