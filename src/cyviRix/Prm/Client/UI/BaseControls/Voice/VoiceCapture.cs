namespace cyviRix.Prm.Client.UI.BaseControls.Voice
{
    /// <summary>Voice capture of the session. This client holds no recorder, so an instance only records whether it is enabled.</summary>
    public static class VoiceCapture
    {
        public static bool Enabled { get; private set; }

        public static void CreateRunTimeInstance()
        {
            Enabled = true;
        }

        public static void CreateRunTimeInstanceDisabled()
        {
            Enabled = false;
        }

        public static void ForceStop()
        {
            Enabled = false;
        }
    }
}
