/*
 * Carries a new phone number for a company contact.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactPhoneCommand : Command
    {
        public string Phone { get; set; }
    }
}
