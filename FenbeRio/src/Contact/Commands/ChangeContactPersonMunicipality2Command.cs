/*
 * Command with the municipality name for address slot 2 of a contact person.
 */
namespace FenbeRio.Contact.Commands
{
	public class ChangeContactPersonMunicipality2Command : Qualeria.Domain.Commands.Command
	{
		public string Municipality { get; set; }
	}	
}
