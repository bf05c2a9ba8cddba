using Neo.Core;

namespace cyviRix.Framework.NeoWrapper
{
    /// <summary>
    /// Creates object contexts. Root contexts sit on the data store the program hands over in
    /// <see cref="DataStore"/> (for example the application server's DataSetDataStore reached over
    /// .NET Remoting); child contexts sit on a parent context and save into it.
    /// </summary>
    public static class ObjectContextFactory
    {
        /// <summary>
        /// The data store root contexts are created on. The program sets it at start-up.
        /// </summary>
        public static IDataStore DataStore { get; set; }

        /// <summary>
        /// Creates a child context of <paramref name="parentContext"/>: it reads through the parent
        /// and its SaveChanges puts the changes into the parent, which saves them on its own
        /// SaveChanges. With a null parent the new context is a root context on
        /// <see cref="DataStore"/>. The name only labels the caller.
        /// </summary>
        /// <param name="parentContext">The context to read through and save into.</param>
        /// <param name="name">The caller's label, for example "AddContact".</param>
        /// <returns>The new context; the caller disposes it.</returns>
        public static ObjectContext CreateChildContext(ObjectContext parentContext, string name)
        {
            if (parentContext == null)
            {
                return new ObjectContext(DataStore);
            }
            return new ObjectContext(parentContext);
        }
    }
}
