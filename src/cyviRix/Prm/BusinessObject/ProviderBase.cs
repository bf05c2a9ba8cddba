using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Common base of provider business objects; holds the signature rules a provider's login
    /// follows.
    /// </summary>
    public abstract class ProviderBase : EntityObject
    {
        /// <summary>
        /// How a provider's signature is obtained at login (stored as a number in
        /// SignatureTypeID columns).
        /// </summary>
        public enum SignatureTypeIds
        {
            /// <summary>
            /// Not an attestor: today's signature is used as it is.
            /// </summary>
            Nonattestor = 0,

            /// <summary>
            /// The stored permanent signature is used; one is asked for only when none exists.
            /// </summary>
            Permanent = 1,

            /// <summary>
            /// A signature is asked for at every login.
            /// </summary>
            AskEveryTime = 2,

            /// <summary>
            /// A signature is asked for when none has been given today.
            /// </summary>
            AskIfTodayIsBlank = 3
        }
    }
}
