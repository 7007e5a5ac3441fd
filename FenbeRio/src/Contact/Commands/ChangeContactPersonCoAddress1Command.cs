/*
 * Command with the c/o address text for address slot 1 of a contact person.
 */
namespace FenbeRio.Contact.Commands
{
    public class ChangeContactPersonCoAddress1Command : Qualeria.Domain.Commands.Command
    {
        public string CoAddress { get; set; }
    }
}
