using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;

namespace cyviRix.Prm.Client.UI.Attachments
{
    /// <summary>Opens an attachment in the program the system has for its kind of file, from a copy in the temp folder.</summary>
    public class ShellAttachment : IDisposable
    {
        private string file;

        public Attachment Attachment { get; set; }

        /// <summary>True when the copy is made read-only.</summary>
        public bool ReadOnly { get; set; }

        /// <summary>True when changes to the copy would be taken back (not with a read-only copy).</summary>
        public bool WatchForChanges { get; set; }

        public Control Owner { get; set; }

        /// <summary>Writes the copy and opens it.</summary>
        public void OpenAttachment()
        {
            file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + "_" + Path.GetFileName(Attachment.FileName ?? "attachment"));
            File.WriteAllBytes(file, Attachment.RawAttachment == null ? new byte[0] : Attachment.RawAttachment.AttachmentContent ?? new byte[0]);
            if (ReadOnly)
            {
                File.SetAttributes(file, FileAttributes.ReadOnly);
            }
            Process.Start(file);
        }

        public void Dispose()
        {
        }
    }
}
