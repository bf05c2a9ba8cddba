namespace FrameworkBO.WebServices
{
    /// <summary>The certificate of the web services the client calls.</summary>
    public static class Certificate
    {
        /// <summary>Why the certificate was refused, or null when it was not.</summary>
        public static string ValidationError { get; set; }
    }
}
