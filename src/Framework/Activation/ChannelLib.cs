using System.Diagnostics;
using cyviRix.Framework.Context;
using cyviRix.Framework.Service;

namespace Framework.Activation
{
    /// <summary>Facts about the channel to the application server.</summary>
    public static class ChannelLib
    {
        /// <summary>The time of one round trip to the server, as text.</summary>
        public static string SpeedCheck(PRMServerContext server)
        {
            Stopwatch watch = Stopwatch.StartNew();
            SyncTaskManagerClient.StartSyncTaskWithMethod<object>(server, typeof(ChannelLib), "SpeedCheck");
            return watch.ElapsedMilliseconds + " ms";
        }
    }
}
