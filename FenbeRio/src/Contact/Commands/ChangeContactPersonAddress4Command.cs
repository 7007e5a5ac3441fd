/*
 * Command with new text for address slot 4; the update service fills it from the same post address
 * as slot 1.
 */
using Qualeria.Domain.Commands;
using FenbeRio.Contact.Enum;

namespace FenbeRio.Contact.Commands
{
	public class ChangeContactPersonAddress4Command : Qualeria.Domain.Commands.Command
	{
		public string Address { get; set; }
	}	
}
