/*
 * Command carrying a contact person's new fax number as plain text.
 */
namespace FenbeRio.Contact.Commands
{
	public class ChangeContactPersonFaxCommand : Qualeria.Domain.Commands.Command
	{
		public string Fax { get; set; }
	}	
}
