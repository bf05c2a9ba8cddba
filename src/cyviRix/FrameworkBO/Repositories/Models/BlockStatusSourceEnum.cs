namespace cyviRix.FrameworkBO.Repositories.Models
{
    /// <summary>Who set an address's block status: the practice or the e-mail provider.</summary>
    public enum BlockStatusSourceEnum
    {
        Local,
        Provider
    }
}
