/*
 * Command that sets the c/o flag of address slot 3 of a contact person.
 */
namespace FenbeRio.Contact.Commands
{
    public class ChangeContactPersonIsCoAddress3Command : Qualeria.Domain.Commands.Command
    {
        public bool IsCoAddress { get; set; }
    }
}
