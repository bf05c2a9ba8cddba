// Stand-in for TX Text Control (third-party; no package registry here serves it).
// This is NOT the real library: only what src/ calls, written from those calls
// (src/Prm/Client/ClientEndpoints/PrmCustomChartPrintClientEndpoint.cs).
namespace TXTextControl
{
    /// <summary>Format of a document held as binary data; only AdobePDF is used (a default argument sent to the server).</summary>
    public enum BinaryStreamType
    {
        AdobePDF
    }
}
