/*
 * Carries a new municipality name for contact address slot one.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactMunicipality1Command : Command
    {
        public string Municipality { get; set; }
    }
}
