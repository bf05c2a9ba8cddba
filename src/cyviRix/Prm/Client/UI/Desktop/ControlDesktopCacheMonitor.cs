using System.Collections.Generic;

namespace cyviRix.Prm.Client.UI.Desktop
{
    /// <summary>The desktop's cache monitor: what the desktop reported while it synchronised its cache.</summary>
    public class ControlDesktopCacheMonitor : ControlDesktopBrowser
    {
        private readonly List<string> logs = new List<string>();

        public ControlDesktopCacheMonitor(FormDesktop form)
        {
            Name = "controlDesktopCacheMonitor";
            AddHandlers(form, (f, c) => new Web.External.Desktop.CacheMonitorHandler(f, c));
        }

        /// <summary>The reports, oldest first.</summary>
        public IEnumerable<string> Logs
        {
            get { return logs; }
        }

        /// <summary>Adds a report.</summary>
        public void AddLog(string message)
        {
            logs.Add(message);
        }
    }
}
