/*
 * Command that sets a contact person's address type to one AddressType value.
 */
using Qualeria.Domain.Commands;
using FenbeRio.Contact.Enum;

namespace FenbeRio.Contact.Commands
{
	public class ChangeContactPersonAddressTypeCommand : Qualeria.Domain.Commands.Command
	{
		public AddressType AddressType { get; set; }
	}	
}
