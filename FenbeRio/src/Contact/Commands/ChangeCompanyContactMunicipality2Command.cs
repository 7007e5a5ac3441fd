/*
 * Carries a new municipality name for contact address slot two.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactMunicipality2Command : Command
    {
        public string Municipality { get; set; }
    }
}
