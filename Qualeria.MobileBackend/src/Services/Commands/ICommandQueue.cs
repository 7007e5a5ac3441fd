/*
 * Declares a store of pending commands. Commands go in as serialized strings and come back out as
 * CommandData records, either all of them or only those still queued.
 */
using System.Collections.Generic;
using Qualeria.MobileBackend.DAL;

namespace Qualeria.MobileBackend.Services.Commands
{
	public interface ICommandQueue
	{
		List<CommandData> GetAllCommands();
		List<CommandData> GetCurrentlyQueuedCommands();
		void EnqueueCommand(string serializedCommand);
		void DequeueCommand(CommandData command);
	}
}
