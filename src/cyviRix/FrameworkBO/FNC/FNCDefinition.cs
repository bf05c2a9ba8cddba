using cyviRix.Prm.BusinessObject;

namespace cyviRix.FrameworkBO.FNC
{
    /// <summary>
    /// Rules of the visit note.
    /// </summary>
    public static class FNCDefinition
    {
        /// <summary>True when the lab order has no results yet, so it may go with its service.</summary>
        public static bool CanRemoveObservationOrderNoResult(ObservationOrder observationOrder)
        {
            return observationOrder.ObservationValueObservationOrder.Count == 0;
        }
    }
}
