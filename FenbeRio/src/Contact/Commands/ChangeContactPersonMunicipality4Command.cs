/*
 * Command with the municipality name for address slot 4 of a contact person.
 */
namespace FenbeRio.Contact.Commands
{
	public class ChangeContactPersonMunicipality4Command : Qualeria.Domain.Commands.Command
	{
		public string Municipality { get; set; }
	}	
}
