namespace cyviRix.Prm.Client.Interfaces
{
    /// <summary>
    /// A document the checkout offers to print: the page shows its <see cref="HtmlInterface"/> and
    /// hands the page's HTML back to <see cref="Print"/> when the user prints.
    /// </summary>
    public interface IPrintout
    {
        /// <summary>The key the page names the printout by.</summary>
        string Identifier { get; }

        string ShortDescription { get; }

        string LongDescription { get; }

        string ErrorDescription { get; }

        /// <summary>Gives the printout the appointment it prints for.</summary>
        void Init(IPrintoutContext context);

        /// <summary>Prints, reading the user's choices from the page's HTML.</summary>
        void Print(string sHTML);

        /// <summary>The page's controls for this printout.</summary>
        string HtmlInterface();

        /// <summary>True when there is something to print.</summary>
        bool IsPrintable { get; }
    }
}
