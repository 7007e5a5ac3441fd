/*
 * Command with a contact person's phone number, sent on each person update.
 */
namespace FenbeRio.Contact.Commands
{
	public class ChangeContactPersonPhoneCommand : Qualeria.Domain.Commands.Command
	{
		public string Phone { get; set; }
	}	
}
