/*
 * Command with the zip code for address slot 2 of a contact person.
 */
using Qualeria.Domain.Commands;
using FenbeRio.Contact.Enum;

namespace FenbeRio.Contact.Commands
{
	public class ChangeContactPersonZipCode2Command : Qualeria.Domain.Commands.Command
	{
		public string ZipCode { get; set; }
	}	
}
