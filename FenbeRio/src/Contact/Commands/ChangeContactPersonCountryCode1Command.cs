/*
 * Command with the country code for address slot 1 of a contact person.
 */
namespace FenbeRio.Contact.Commands
{
    public class ChangeContactPersonCountryCode1Command : Qualeria.Domain.Commands.Command
    {
        public string CountryCode { get; set; }
    }
}
