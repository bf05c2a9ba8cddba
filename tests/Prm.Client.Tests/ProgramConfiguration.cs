using System.Collections.Specialized;
using System.Configuration;
using System.Configuration.Internal;
using System.Reflection;

namespace Prm.Client.Tests
{
    /// <summary>
    /// The code under test reads the program's settings through ConfigurationManager. The test host
    /// is another program (its own .config), and Mono's System.Web takes ConfigurationManager over
    /// once HttpUtility is first used; so the settings of this assembly's App.config are put in
    /// place before a test reads them through the code under test.
    /// </summary>
    public static class ProgramConfiguration
    {
        public static void Restore()
        {
            typeof(ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic)
                .SetValue(null, new ThisAssemblyConfiguration());
        }

        private class ThisAssemblyConfiguration : IInternalConfigSystem
        {
            private readonly Configuration configuration = ConfigurationManager.OpenMappedExeConfiguration(
                new ExeConfigurationFileMap { ExeConfigFilename = typeof(ProgramConfiguration).Assembly.Location + ".config" },
                ConfigurationUserLevel.None);

            public bool SupportsUserConfig
            {
                get { return false; }
            }

            public object GetSection(string configKey)
            {
                if (configKey != "appSettings")
                {
                    return configuration.GetSection(configKey);
                }
                var settings = new NameValueCollection();
                foreach (KeyValueConfigurationElement setting in configuration.AppSettings.Settings)
                {
                    settings[setting.Key] = setting.Value;
                }
                return settings;
            }

            public void RefreshConfig(string sectionName)
            {
            }
        }
    }
}
