using System;

namespace cyviRix.Prm.Client.Interfaces
{
    /// <summary>The client's rich text control, as a document is laid out and printed in it.</summary>
    public interface IPrmTextControl : IDisposable
    {
        void CreateControl();

        bool Visible { get; set; }

        int Width { get; set; }

        TXTextControl.EditMode EditMode { get; set; }

        /// <summary>The document's text.</summary>
        string Text { get; set; }

        /// <summary>Prints the document under the name.</summary>
        void Print(string documentName);
    }
}
