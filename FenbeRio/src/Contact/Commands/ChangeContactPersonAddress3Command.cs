/*
 * Command with the new text for address slot 3 of a contact person.
 */
using Qualeria.Domain.Commands;
using FenbeRio.Contact.Enum;

namespace FenbeRio.Contact.Commands
{
	public class ChangeContactPersonAddress3Command : Qualeria.Domain.Commands.Command
	{
		public string Address { get; set; }
	}	
}
