/*
 * Result of sending a command: status text, success and invalid flags, and any validation
 * failures.
 */
namespace Qualeria.MobileBackend.Commands
{
    public class CommandResult
    {
        public string Status { get; set; }

        public bool Success { get; set; }

        public bool Invalid { get; set; }

        public CommandValidationResult[] ValidationResults { get; set; }

    }
}
