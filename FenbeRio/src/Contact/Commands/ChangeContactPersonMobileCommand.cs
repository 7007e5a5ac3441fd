/*
 * Command with a contact person's mobile number, sent on each person update.
 */
namespace FenbeRio.Contact.Commands
{
	public class ChangeContactPersonMobileCommand : Qualeria.Domain.Commands.Command
	{
		public string Mobile { get; set; }
	}	
}
