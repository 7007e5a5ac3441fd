/*
 * Carries new employees text for a company contact.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactEmployeesCommand : Command
    {
        public string Employees { get; set; }
    }
}
