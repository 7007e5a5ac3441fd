/*
 * Command with the municipality name for address slot 3 of a contact person.
 */
namespace FenbeRio.Contact.Commands
{
	public class ChangeContactPersonMunicipality3Command : Qualeria.Domain.Commands.Command
	{
		public string Municipality { get; set; }
	}	
}
