/*
 * Carries new care-of address text for contact address slot four.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactCoAddress4Command : Command
    {
        public string CoAddress { get; set; }
    }
}
