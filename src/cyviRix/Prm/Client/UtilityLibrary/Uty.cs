namespace cyviRix.Prm.Client.UtilityLibrary
{
    /// <summary>String helpers.</summary>
    public static class Uty
    {
        /// <summary>True for null, empty or white space only.</summary>
        public static bool IsStringEmpty(string text)
        {
            return string.IsNullOrWhiteSpace(text);
        }
    }
}
