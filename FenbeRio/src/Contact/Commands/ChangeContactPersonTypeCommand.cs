/*
 * Command that switches a contact's ContactType, the value that selects person or company
 * handling.
 */
using FenbeRio.Contact.Enum;

namespace FenbeRio.Contact.Commands
{
    public class ChangeContactPersonTypeCommand : Qualeria.Domain.Commands.Command
    {
		public FenbeRio.Contact.Enum.ContactType ContactType { get; set; }
    }
}
