using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text;
using cyviRix.Framework.Context;

namespace cyviRix.Prm.Client.Data
{
    /// <summary>The product's names and version, and the application and runtime contexts of this client.</summary>
    public static class PrmApplication
    {
        public const string _ProductNameShort = "Dralano";

        public const string _Copyright = "Copyright © Valvivex. All rights reserved.";

        private static readonly PrmApplicationContext applicationContext = new PrmApplicationContext();

        /// <summary>The product icon: the program's own icon.</summary>
        public static Icon _ProductIcon
        {
            get { return SystemIcons.Application; }
        }

        /// <summary>The small product logo of the About box; the art is not part of this client, so it is a blank image.</summary>
        public static Image _ProductLogoSmall
        {
            get { return new Bitmap(444, 74); }
        }

        /// <summary>The main product logo of the About box; a blank image, as the art is not part of this client.</summary>
        public static Image _ProductMainLogo
        {
            get { return new Bitmap(726, 202); }
        }

        /// <summary>The third-party libraries loaded in the client, a line each with their copyright.</summary>
        public static string _ThirdPartyCopyrights
        {
            get
            {
                var text = new StringBuilder();
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && !a.GlobalAssemblyCache).OrderBy(a => a.GetName().Name))
                {
                    var copyright = (AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyCopyrightAttribute));
                    if (copyright != null && !string.IsNullOrEmpty(copyright.Copyright) && assembly != typeof(PrmApplication).Assembly)
                    {
                        text.AppendLine(assembly.GetName().Name + ": " + copyright.Copyright);
                    }
                }
                return text.ToString();
            }
        }

        /// <summary>The version of this client program.</summary>
        public static string ClientVersion
        {
            get { return typeof(PrmApplication).Assembly.GetName().Version.ToString(); }
        }

        public static PrmApplicationContext ApplicationContext
        {
            get { return applicationContext; }
        }

        /// <summary>The current connection, or null while none is set up.</summary>
        public static ClientRuntimeContext RuntimeContext
        {
            get { return applicationContext.RuntimeContext; }
        }

        /// <summary>
        /// The folder <paramref name="folderName"/> beside the program (for example "Web"), ending
        /// with a separator so file names can be appended.
        /// </summary>
        public static string getResourcePath(string folderName)
        {
            return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(PrmApplication).Assembly.Location), folderName) + System.IO.Path.DirectorySeparatorChar;
        }
    }
}
