/*
 * Carries a new municipality name for contact address slot four.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactMunicipality4Command : Command
    {
        public string Municipality { get; set; }
    }
}
