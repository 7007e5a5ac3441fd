/*
 * Carries new care-of address text for contact address slot three.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactCoAddress3Command : Command
    {
        public string CoAddress { get; set; }
    }
}
