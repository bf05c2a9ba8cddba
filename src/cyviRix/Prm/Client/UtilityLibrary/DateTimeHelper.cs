using System;

namespace cyviRix.Prm.Client.UtilityLibrary
{
    /// <summary>Date and time helpers.</summary>
    public static class DateTimeHelper
    {
        /// <summary>The time of day in minutes after midnight.</summary>
        public static short ConvertToMinutes(DateTime time)
        {
            return (short)time.TimeOfDay.TotalMinutes;
        }
    }
}
