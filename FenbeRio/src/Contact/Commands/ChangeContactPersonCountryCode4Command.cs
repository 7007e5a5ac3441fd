/*
 * Command with the country code for address slot 4 of a contact person.
 */
namespace FenbeRio.Contact.Commands
{
    public class ChangeContactPersonCountryCode4Command : Qualeria.Domain.Commands.Command
    {
        public string CountryCode { get; set; }
    }
}
