/*
 * Command that changes a contact person's first and last name in one message.
 */
namespace FenbeRio.Contact.Commands
{
	public class ChangeContactPersonFirstAndLastNameCommand : Qualeria.Domain.Commands.Command
	{
		public string FirstName { get; set; }
		public string LastName { get; set; }
	}	
}
