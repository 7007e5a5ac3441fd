/*
 * Carries new text for the first of four contact address slots.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactAddress1Command : Command
    {
        public string Address { get; set; }
    }
}
