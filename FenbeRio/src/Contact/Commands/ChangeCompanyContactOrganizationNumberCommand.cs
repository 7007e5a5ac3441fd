/*
 * Carries a new organization number for a company contact, as text.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactOrganizationNumberCommand : Command
    {
        public string OrganizationNumber { get; set; }
    }
}
