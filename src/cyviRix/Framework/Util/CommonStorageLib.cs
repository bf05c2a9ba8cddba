using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using cyviRix.Framework.Xml;

namespace cyviRix.Framework.Util
{
    /// <summary>
    /// XML settings files shared by every user of this machine (Database.xml, Login.xml).
    /// </summary>
    public static class CommonStorageLib
    {
        // Forms on several UI threads read and write the same files.
        private static readonly object fileLock = new object();
        private static string baseFolder = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), "Dralano");

        /// <summary>The folder that holds the files; created on first use.</summary>
        public static string BaseFolder
        {
            get { Directory.CreateDirectory(baseFolder); return baseFolder; }
            set { baseFolder = value; }
        }

        /// <summary>The file as an XmlDoc; a missing or unreadable file gives an empty document.</summary>
        public static XmlDoc OpenXml(string name)
        {
            return OpenXml(BaseFolder, name);
        }

        public static void SaveXml(string name, XmlDoc doc)
        {
            SaveXml(BaseFolder, name, doc);
        }

        /// <summary>The file as an XDocument, or null when it is missing or unreadable.</summary>
        public static XDocument OpenXDocument(string name)
        {
            string path = Path.Combine(BaseFolder, name);
            try
            {
                return File.Exists(path) ? XDocument.Load(path) : null;
            }
            catch (XmlException)
            {
                return null;
            }
        }

        internal static XmlDoc OpenXml(string folder, string name)
        {
            XmlDoc doc = new XmlDoc();
            string path = Path.Combine(folder, name);
            try
            {
                lock (fileLock)
                {
                    if (File.Exists(path))
                    {
                        doc.XmlDocument.Load(path);
                    }
                }
            }
            catch (XmlException)
            {
                doc = new XmlDoc();
            }
            return doc;
        }

        internal static void SaveXml(string folder, string name, XmlDoc doc)
        {
            lock (fileLock)
            {
                doc.XmlDocument.Save(Path.Combine(folder, name));
            }
        }
    }
}
