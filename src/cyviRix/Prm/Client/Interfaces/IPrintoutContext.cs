namespace cyviRix.Prm.Client.Interfaces
{
    /// <summary>What a printout gets from the screen that prints it.</summary>
    public interface IPrintoutContext
    {
        /// <summary>The appointment being checked out.</summary>
        cyviRix.Prm.BusinessObject.Appointment PatientAppointment { get; }

        /// <summary>Prints HTML on the printer chosen for the batch.</summary>
        void PrintHTML(string HTML);

        /// <summary>Ends the print batch.</summary>
        void FinishBatch();
    }
}
