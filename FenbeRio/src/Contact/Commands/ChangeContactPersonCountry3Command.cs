/*
 * Command with the country name for address slot 3 of a contact person.
 */
namespace FenbeRio.Contact.Commands
{
    public class ChangeContactPersonCountry3Command : Qualeria.Domain.Commands.Command
    {
        public string Country { get; set; }
    }	
}
