/*
 * Carries a new ContactType value for a company contact.
 */
using Qualeria.Domain.Commands;
using FenbeRio.Contact.Enum;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactTypeCommand : Command
    {
        public ContactType ContactType { get; set; }
    }
}
