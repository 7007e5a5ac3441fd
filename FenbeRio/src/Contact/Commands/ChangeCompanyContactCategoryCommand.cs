/*
 * Carries new category text for a company contact.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactCategoryCommand : Command
    {
        public string Category { get; set; }
    }
}
