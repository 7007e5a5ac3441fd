/*
 * Carries a new account number for a company contact.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactAccountNoCommand : Command
    {
        public string AccountNo { get; set; }
    }
}
