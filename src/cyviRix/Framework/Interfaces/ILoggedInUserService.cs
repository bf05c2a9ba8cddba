namespace cyviRix.Framework.Interfaces
{
    /// <summary>Tells services who is logged in; nothing in this fragment asks.</summary>
    public interface ILoggedInUserService
    {
    }
}
