/*
 * Carries a new mobile number for a company contact.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactMobileCommand : Command
    {
        public string Mobile { get; set; }
    }
}
