/*
 * Command with the zip city for address slot 3 of a contact person.
 */
using Qualeria.Domain.Commands;
using FenbeRio.Contact.Enum;

namespace FenbeRio.Contact.Commands
{
	public class ChangeContactPersonZipCity3Command : Qualeria.Domain.Commands.Command
	{
		public string ZipCity { get; set; }
	}	
}
