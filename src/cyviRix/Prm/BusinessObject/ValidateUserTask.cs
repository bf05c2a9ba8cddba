namespace cyviRix.Prm.BusinessObject
{
    /// <summary>Server task: the ValidateUser rows of the application users mapped to the session's account.</summary>
    public class ValidateUserTask
    {
    }
}
