/*
 * Declares queuing domain commands, sending the whole queue with a bool outcome, and counting what
 * is queued.
 */
using Qualeria.Domain.Commands;

namespace Qualeria.MobileBackend.Services.Commands
{
	public interface ICommandSender
	{
		void QueueCommand(Command command);
		bool SendAllCommands();
		int GetQueueCount();
	}
}
