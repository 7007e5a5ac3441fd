/*
 * Carries a new country code for contact address slot two.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactCountryCode2Command : Command
    {
        public string CountryCode { get; set; }
    }
}
