/*
 * Pairs one address with its AddressType in a contact's Addresses array.
 */
using FenbeRio.Contact.Enum;

namespace FenbeRio.Contact.Model
{
    public class AddressEntryDTO
    {
        public AddressType AddressType { get; set; }
        public AddressDTO Address { get; set; }
    }
}
