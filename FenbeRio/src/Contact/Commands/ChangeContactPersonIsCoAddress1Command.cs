/*
 * Command that sets the c/o flag of address slot 1 of a contact person.
 */
namespace FenbeRio.Contact.Commands
{
    public class ChangeContactPersonIsCoAddress1Command : Qualeria.Domain.Commands.Command
    {
        public bool IsCoAddress { get; set; }
    }
}
