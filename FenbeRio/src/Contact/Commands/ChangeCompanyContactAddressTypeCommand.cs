/*
 * Carries a new AddressType value for a company contact.
 */
using Qualeria.Domain.Commands;
using FenbeRio.Contact.Enum;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactAddressTypeCommand : Command
    {
        public AddressType AddressType { get; set; }
    }
}
