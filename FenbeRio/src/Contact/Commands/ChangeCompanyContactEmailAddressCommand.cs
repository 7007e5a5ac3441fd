/*
 * Carries a new email address for a company contact.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactEmailAddressCommand : Command
    {
        public string Email { get; set; }
    }
}
