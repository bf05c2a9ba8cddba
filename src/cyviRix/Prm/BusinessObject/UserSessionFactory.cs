using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds and creates <see cref="UserSession"/> objects.
    /// </summary>
    public class UserSessionFactory : ObjectFactory<UserSession>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public UserSessionFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
