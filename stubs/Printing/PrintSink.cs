// Stand-in for the printers and the report engine: every print job of the client (a document's
// name and content, or a report's id and parameters) is written as one text file into the folder
// named by the setting PrintSinkFolder (default: PrintJobs under the temp folder).
using System;
using System.Configuration;
using System.IO;
using System.Threading;

namespace Printing
{
    /// <summary>The one place all printing ends.</summary>
    public static class PrintSink
    {
        private static int sequence;

        /// <summary>The folder the print jobs are written to.</summary>
        public static string Folder
        {
            get
            {
                string folder = ConfigurationManager.AppSettings["PrintSinkFolder"];
                return string.IsNullOrEmpty(folder) ? Path.Combine(Path.GetTempPath(), "PrintJobs") : folder;
            }
        }

        /// <summary>Writes a print job; returns the file it was written to.</summary>
        public static string Print(string documentName, string content)
        {
            Directory.CreateDirectory(Folder);
            string file = Path.Combine(Folder, string.Format("{0:yyyyMMdd-HHmmss-fff}-{1}.txt", DateTime.Now, Interlocked.Increment(ref sequence)));
            File.WriteAllText(file, "Document: " + documentName + Environment.NewLine + content);
            return file;
        }
    }
}
