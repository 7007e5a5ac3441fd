/*
 * Carries a new municipality name for contact address slot three.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactMunicipality3Command : Command
    {
        public string Municipality { get; set; }
    }
}
