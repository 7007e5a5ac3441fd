/*
 * Command with the municipality name for address slot 1 of a contact person.
 */
namespace FenbeRio.Contact.Commands
{
	public class ChangeContactPersonMunicipality1Command : Qualeria.Domain.Commands.Command
	{
		public string Municipality { get; set; }
	}	
}
