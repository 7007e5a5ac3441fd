/*
 * Command to remove a contact person; it declares no fields, only an empty constructor.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
	public class RemoveContactPersonCommand : Qualeria.Domain.Commands.Command
	{
		public RemoveContactPersonCommand()
		{}
	}	
}
