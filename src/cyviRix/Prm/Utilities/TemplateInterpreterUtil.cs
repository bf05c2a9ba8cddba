namespace cyviRix.Prm.Utilities
{
    /// <summary>Makes the interpreters that lay out formatting templates.</summary>
    public static class TemplateInterpreterUtil
    {
        /// <summary>An interpreter; <paramref name="forScreen"/> is true when the result is shown rather than printed.</summary>
        public static TemplateInterpreter Create(bool forScreen)
        {
            return new TemplateInterpreter();
        }
    }
}
