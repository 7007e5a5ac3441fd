/*
 * Command with the country code for address slot 2 of a contact person.
 */
namespace FenbeRio.Contact.Commands
{
    public class ChangeContactPersonCountryCode2Command : Qualeria.Domain.Commands.Command
    {
        public string CountryCode { get; set; }
    }
}
