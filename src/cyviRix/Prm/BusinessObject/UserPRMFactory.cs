using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="UserPRM"/> objects.
    /// </summary>
    public class UserPRMFactory : ObjectFactory<UserPRM>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public UserPRMFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
