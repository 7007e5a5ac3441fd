/*
 * Command with the c/o address text for address slot 3 of a contact person.
 */
namespace FenbeRio.Contact.Commands
{
    public class ChangeContactPersonCoAddress3Command : Qualeria.Domain.Commands.Command
    {
        public string CoAddress { get; set; }
    }
}
