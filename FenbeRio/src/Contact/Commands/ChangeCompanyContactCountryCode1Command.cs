/*
 * Carries a new country code for contact address slot one.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactCountryCode1Command : Command
    {
        public string CountryCode { get; set; }
    }
}
