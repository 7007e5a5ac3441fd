/*
 * Command result as read by CommandSender; ShouldRetry and RetryReason decide whether a failed
 * command stays queued for a later attempt.
 */
namespace Qualeria.MobileBackend.Commands
{
    public class CommandResultV2
    {
        public string Status { get; set; }

        public bool Success { get; set; }

        public bool Invalid { get; set; }

        public bool ShouldRetry { get; set; }

        public string RetryReason { get; set; }

        public CommandValidationResult[] ValidationResults { get; set; }
    }
}
