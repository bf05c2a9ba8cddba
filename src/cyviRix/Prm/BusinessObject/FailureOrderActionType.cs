namespace cyviRix.Prm.BusinessObject
{
    /// <summary>How an order action of a document plan ended.</summary>
    public enum FailureOrderActionType
    {
        /// <summary>It did what it should.</summary>
        Success = 0,

        /// <summary>It failed, and the plan went on (with the failure action, when one is set).</summary>
        FailedContinue = 1,

        /// <summary>It failed, and the plan stopped.</summary>
        FailedStop = 2
    }
}
