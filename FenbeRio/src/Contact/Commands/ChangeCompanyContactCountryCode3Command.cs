/*
 * Carries a new country code for contact address slot three.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactCountryCode3Command : Command
    {
        public string CountryCode { get; set; }
    }
}
