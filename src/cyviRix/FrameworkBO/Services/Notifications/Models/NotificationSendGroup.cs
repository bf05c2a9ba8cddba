namespace cyviRix.FrameworkBO.Services.Notifications.Models
{
    /// <summary>The kinds of notification a recipient can unsubscribe from.</summary>
    public enum NotificationSendGroup
    {
        General,
        Appointments,
        Billing
    }
}
