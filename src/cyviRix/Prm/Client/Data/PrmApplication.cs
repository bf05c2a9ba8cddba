using System.Drawing;
using System.Reflection;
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
    }
}
