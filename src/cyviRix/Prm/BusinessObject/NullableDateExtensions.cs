using System;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Short date and time texts of the nullable date columns of business objects.
    /// </summary>
    public static class NullableDateExtensions
    {
        /// <summary>The short date; "" when there is no date.</summary>
        public static string ToShortDateString(this DateTime? date)
        {
            return date.HasValue ? date.Value.ToShortDateString() : string.Empty;
        }

        /// <summary>The short time; "" when there is no date.</summary>
        public static string ToShortTimeString(this DateTime? date)
        {
            return date.HasValue ? date.Value.ToShortTimeString() : string.Empty;
        }
    }
}
