/*
 * Carries a new country name for contact address slot four.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactCountry4Command : Command
    {
        public string Country { get; set; }
    }
}
