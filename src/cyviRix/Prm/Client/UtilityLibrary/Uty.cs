namespace cyviRix.Prm.Client.UtilityLibrary
{
    /// <summary>Small helpers the client's code shares.</summary>
    public static class Uty
    {
        /// <summary>True for null or "".</summary>
        public static bool IsStringEmpty(string value)
        {
            return string.IsNullOrEmpty(value);
        }
    }
}
