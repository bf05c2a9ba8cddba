using System;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>Dates of business objects that may be unset.</summary>
    public static class NullableDateExtensions
    {
        /// <summary>The date in the short date format; "" when unset.</summary>
        public static string ToShortDateString(this DateTime? date)
        {
            return date.HasValue ? date.Value.ToShortDateString() : "";
        }
    }
}
