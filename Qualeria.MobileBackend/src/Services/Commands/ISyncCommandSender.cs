/*
 * Declares sending one Command and reporting the outcome as a bool.
 */
using Qualeria.Domain.Commands;

namespace Qualeria.MobileBackend.Services.Commands
{
	public interface ISyncCommandSender
	{
		bool Send(Command command);
	}
}
