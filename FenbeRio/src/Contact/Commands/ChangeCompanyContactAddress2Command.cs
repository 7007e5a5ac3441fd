/*
 * Carries new text for the second of four contact address slots.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactAddress2Command : Command
    {
        public string Address { get; set; }
    }
}
