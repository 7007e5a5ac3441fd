/*
 * Command that sets the c/o flag of address slot 2 of a contact person.
 */
namespace FenbeRio.Contact.Commands
{
    public class ChangeContactPersonIsCoAddress2Command : Qualeria.Domain.Commands.Command
    {
        public bool IsCoAddress { get; set; }
    }
}
