namespace cyviRix.FrameworkBO.Util
{
    /// <summary>Server task: facts about the application server and its database, one action each.</summary>
    public class SystemInfo
    {
        public enum SystemInfoAction
        {
            Uptime,
            MemoryStats,
            SystemEnvironment,
            DatabaseCPU
        }
    }
}
