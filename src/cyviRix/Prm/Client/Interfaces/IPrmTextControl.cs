namespace cyviRix.Prm.Client.Interfaces
{
    /// <summary>The client's rich text control; nothing in this fragment calls it.</summary>
    public interface IPrmTextControl
    {
    }
}
