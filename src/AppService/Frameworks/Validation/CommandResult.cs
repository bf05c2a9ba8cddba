/*
 * Holds a command's outcome as a list of error messages: an empty list means success, and Failure
 * adds one message. Callers check IsFailure before reading the messages.
 */
using System.Collections.Generic;

namespace AppService.Frameworks.Validation
{
    /// <summary>The outcome of a command: success, or failure with its error messages.</summary>
    public class CommandResult
    {
        private readonly List<string> errors = new List<string>();

        public bool IsFailure
        {
            // Failure is read from the list itself, so no separate flag can fall out of step with
            // it.
            get { return errors.Count > 0; }
        }

        public static CommandResult Success()
        {
            return new CommandResult();
        }

        public static CommandResult Failure(string error)
        {
            var result = new CommandResult();
            result.errors.Add(error);
            return result;
        }

        public string GetValidationResultErrorMessages()
        {
            // Gives "" for a success and the single message for a failure.
            return string.Join("\n", errors);
        }
    }
}
