using cyviRix.Framework.Interfaces;

namespace cyviRix.Framework.Context
{
    /// <summary>The logged-in user of this client's connection; nothing in this fragment asks for it.</summary>
    public class ClientRuntimeContextLoggedInUserService : ILoggedInUserService
    {
    }
}
