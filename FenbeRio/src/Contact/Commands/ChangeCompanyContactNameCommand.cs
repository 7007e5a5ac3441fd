/*
 * Carries a new name for a company contact.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactNameCommand : Command
    {
        public string Name { get; set; }
    }
}
