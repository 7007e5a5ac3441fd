/*
 * Carries a new country name for contact address slot two.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactCountry2Command : Command
    {
        public string Country { get; set; }
    }
}
