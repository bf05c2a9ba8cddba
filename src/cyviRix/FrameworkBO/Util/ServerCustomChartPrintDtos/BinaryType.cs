namespace cyviRix.FrameworkBO.Util.ServerCustomChartPrintDtos
{
    /// <summary>The format of a document returned by the server.</summary>
    public enum BinaryType
    {
        AdobePDF
    }
}
