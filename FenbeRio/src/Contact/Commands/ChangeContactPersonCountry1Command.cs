/*
 * Command with the country name for address slot 1 of a contact person.
 */
namespace FenbeRio.Contact.Commands
{
    public class ChangeContactPersonCountry1Command : Qualeria.Domain.Commands.Command
    {
        public string Country { get; set; }
    }	
}
