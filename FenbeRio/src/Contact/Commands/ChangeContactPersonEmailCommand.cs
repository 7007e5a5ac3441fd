/*
 * Command with a contact person's email, sent by the update service on each person update.
 */
namespace FenbeRio.Contact.Commands
{
	public class ChangeContactPersonEmailCommand : Qualeria.Domain.Commands.Command
	{
		public string Email { get; set; }
	}	
}
