/*
 * Carries a new fax number for a company contact.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactFaxCommand : Command
    {
        public string Fax { get; set; }
    }
}
