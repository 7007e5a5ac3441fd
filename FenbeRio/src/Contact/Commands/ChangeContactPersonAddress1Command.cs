/*
 * Command with new text for address slot 1; the update service fills it from the stored post
 * address.
 */
using Qualeria.Domain.Commands;
using FenbeRio.Contact.Enum;

namespace FenbeRio.Contact.Commands
{
	public class ChangeContactPersonAddress1Command : Qualeria.Domain.Commands.Command
	{
		public string Address { get; set; }
	}	
}
