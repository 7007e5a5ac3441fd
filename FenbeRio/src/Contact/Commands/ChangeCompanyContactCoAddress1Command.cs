/*
 * Carries new care-of address text for contact address slot one.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactCoAddress1Command : Command
    {
        public string CoAddress { get; set; }
    }
}
