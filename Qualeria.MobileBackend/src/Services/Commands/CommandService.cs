/*
 * Validates commands before queuing them through the command sender, and asks the sender to flush
 * its queue only while the online service reports a connection. The queue count comes straight
 * from the sender.
 */
using Qualeria.Domain.Commands;
using Qualeria.MobileBackend.DAL;
using Qualeria.MobileBackend.Utils;
using Qualeria.MobileBackend.Utils.Messages;
using Qualeria.MobileBackend.Validation;

namespace Qualeria.MobileBackend.Services.Commands
{
    public class CommandService : ICommandService
    {
        private readonly ICommandSender _commandSender;
        private readonly IOnlineService _onlineService;
        private readonly ICommandValidationService _validationService;

        public CommandService(ICommandValidationService validationService, IOnlineService onlineService, ICommandSender commandSender)
        {
            _validationService = validationService;
            _onlineService = onlineService;
            _commandSender = commandSender;
        }

        public void EnqueueCommand(Command command)
        {
            var validateCommandResult = _validationService.Validate(command);
            // A failed validation throws with its validation results, so an invalid command never
            // reaches the queue.
            if (!validateCommandResult.Success)
            {
                throw new InvalidCommandException("Failed during validation", validateCommandResult.ValidationResults);
            }
            _commandSender.QueueCommand(command);
        }

        public bool SendAllCommands()
        {
            // The && short-circuits: when offline the sender is not called and false is returned,
            // so queued commands wait for a later call.
            return _onlineService.IsOnline && _commandSender.SendAllCommands();
        }

        public int GetUnsentCommandsCount()
        {
            return _commandSender.GetQueueCount();
        }
    }
}
