/*
 * Command with the country name for address slot 4 of a contact person.
 */
namespace FenbeRio.Contact.Commands
{
    public class ChangeContactPersonCountry4Command : Qualeria.Domain.Commands.Command
    {
        public string Country { get; set; }
    }	
}
