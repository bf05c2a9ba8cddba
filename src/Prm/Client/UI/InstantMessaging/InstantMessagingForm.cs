namespace Prm.Client.UI.InstantMessaging
{
    /// <summary>The instant messaging engine of the session. Messaging is not part of this client, so starting and stopping do nothing.</summary>
    public static class InstantMessagingForm
    {
        public static void Init()
        {
        }

        public static void TearDown()
        {
        }
    }
}
