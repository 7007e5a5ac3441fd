/*
 * Declares enqueuing a domain Command, sending all commands with a bool outcome, and counting the
 * unsent ones.
 */
using Qualeria.Domain.Commands;
	
namespace Qualeria.MobileBackend.Services.Commands
{
	public interface ICommandService
	{
		void EnqueueCommand(Command command);
		bool SendAllCommands();
		int GetUnsentCommandsCount();
	}
}
