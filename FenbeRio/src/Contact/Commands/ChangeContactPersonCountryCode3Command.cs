/*
 * Command with the country code for address slot 3 of a contact person.
 */
namespace FenbeRio.Contact.Commands
{
    public class ChangeContactPersonCountryCode3Command : Qualeria.Domain.Commands.Command
    {
        public string CountryCode { get; set; }
    }
}
