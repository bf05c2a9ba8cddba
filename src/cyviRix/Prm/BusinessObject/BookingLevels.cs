namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// How many appointments one slot of a calendar may hold (ListCalendar.BookingLevel).
    /// </summary>
    public enum BookingLevels
    {
        AllowMany = 0,
        OnlyAllowOne = 1
    }
}
