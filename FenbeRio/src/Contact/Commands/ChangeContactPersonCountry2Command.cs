/*
 * Command with the country name for address slot 2 of a contact person.
 */
namespace FenbeRio.Contact.Commands
{
    public class ChangeContactPersonCountry2Command : Qualeria.Domain.Commands.Command
    {
        public string Country { get; set; }
    }	
}
