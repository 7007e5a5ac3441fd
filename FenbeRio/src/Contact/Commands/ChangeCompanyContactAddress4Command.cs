/*
 * Carries new text for the fourth of four contact address slots.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactAddress4Command : Command
    {
        public string Address { get; set; }
    }
}
