/*
 * Carries the minimum data for a new company contact: a name and an organization number.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class CreateCompanyContactCommand : Command
    {
        public string Name { get; set; }

        public string OrganizationNumber { get; set; }
    }
}
