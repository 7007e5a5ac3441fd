/*
 * Carries a new country code for contact address slot four.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactCountryCode4Command : Command
    {
        public string CountryCode { get; set; }
    }
}
