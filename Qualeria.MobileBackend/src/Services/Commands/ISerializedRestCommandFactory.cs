/*
 * Declares converting a domain Command into a string, the same type that
 * ICommandQueue.EnqueueCommand accepts.
 */
using Newtonsoft.Json;
using Qualeria.Domain.Commands;

namespace Qualeria.MobileBackend.Services.Commands
{
	public interface ISerializedRestCommandFactory
	{
		string Create(Command command);
	}
}
