namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// The ways the schedule shows its calendars.
    /// </summary>
    public enum ScheduleViewType
    {
        OneDay,
        WorkWeek,
        Week,
        AllCalendars,
        List,
        Dispatcher
    }
}
