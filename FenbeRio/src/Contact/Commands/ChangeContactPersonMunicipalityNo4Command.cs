/*
 * Command with the municipality number, as text, for address slot 4 of a contact person.
 */
using Qualeria.Domain.Commands;
using FenbeRio.Contact.Enum;

namespace FenbeRio.Contact.Commands
{
	public class ChangeContactPersonMunicipalityNo4Command : Qualeria.Domain.Commands.Command
	{
		public string MunicipalityNo { get; set; }
	}	
}
