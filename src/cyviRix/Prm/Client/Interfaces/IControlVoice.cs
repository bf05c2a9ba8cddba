namespace cyviRix.Prm.Client.Interfaces
{
    /// <summary>A form or control that carries out voice (automation) commands and answers with XML.</summary>
    public interface IControlVoice
    {
        string Command(string verb, string noun);
    }
}
