/*
 * Import command for a company contact, adding name, category, organization number, employees and
 * account number to the shared import fields.
 */
using FenbeRio.Contact.Commands;
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ImportCompanyContactToCompanyCommand : ImportContactToCompanyBaseCommand
    {
        public string Name { get; set; }

        public string Category { get; set; }

        public string OrganizationNumber { get; set; }

        public string Employees { get; set; }

        public string AccountNo { get; set; }
    }
}
