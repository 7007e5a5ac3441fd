/*
 * Command that sets the c/o flag of address slot 4 of a contact person.
 */
namespace FenbeRio.Contact.Commands
{
    public class ChangeContactPersonIsCoAddress4Command : Qualeria.Domain.Commands.Command
    {
        public bool IsCoAddress { get; set; }
    }
}
