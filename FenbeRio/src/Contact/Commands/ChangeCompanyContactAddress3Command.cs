/*
 * Carries new text for the third of four contact address slots.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactAddress3Command : Command
    {
        public string Address { get; set; }
    }
}
