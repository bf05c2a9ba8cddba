namespace cyviRix.FrameworkBO.Services.Notifications.Models
{
    /// <summary>The outcome of a notification.</summary>
    public enum NotificationStatus
    {
        Sent,
        Blocked,
        Disabled
    }
}
