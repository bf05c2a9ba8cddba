using System;
using System.Linq;
using System.Reflection;
using System.Text;

namespace cyviRix.Framework.Util
{
    /// <summary>Facts about the program's own process.</summary>
    public static class EnvironmentLib
    {
        /// <summary>
        /// The assemblies loaded in this process, a line each: name, version and file; the
        /// framework's own (global assembly cache) ones only with <paramref name="includeFramework"/>.
        /// </summary>
        public static string GetLoadedAssembliesWithPath(bool includeFramework)
        {
            var text = new StringBuilder();
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).OrderBy(a => a.GetName().Name))
            {
                if (includeFramework || !assembly.GlobalAssemblyCache)
                {
                    AssemblyName name = assembly.GetName();
                    text.AppendLine(name.Name + " " + name.Version + " " + assembly.Location);
                }
            }
            return text.ToString();
        }

        /// <summary>The folder the program was started in.</summary>
        public static string GetCurrentDirectory()
        {
            return System.Environment.CurrentDirectory;
        }
    }
}
