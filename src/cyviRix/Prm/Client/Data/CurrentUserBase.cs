namespace cyviRix.Prm.Client.Data
{
    /// <summary>Kinds the user's settings are sorted by.</summary>
    public class CurrentUserBase
    {
        /// <summary>The groups of the custom prints (chart and form prints) a user can choose from.</summary>
        public enum CustomNotePrint
        {
            /// <summary>The prints of a patient's practice forms and chart.</summary>
            PracticeForms
        }
    }
}
