using System;
using System.Drawing;
using System.Windows.Forms;

namespace cyviRix.Framework.Interfaces
{
    /// <summary>A signature pad add-in, created from the type name kept with the add-in.</summary>
    public interface IAddInSignatureCapture : IDisposable
    {
        bool IsPermanentSignature { get; }

        void Init(object settings, Form owner);

        bool InitializePad(string padModel, string prompt);

        DialogResult SignatureAccepted();

        Bitmap GetSignature();
    }
}
