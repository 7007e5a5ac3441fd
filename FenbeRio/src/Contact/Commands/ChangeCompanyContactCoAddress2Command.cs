/*
 * Carries new care-of address text for contact address slot two.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactCoAddress2Command : Command
    {
        public string CoAddress { get; set; }
    }
}
