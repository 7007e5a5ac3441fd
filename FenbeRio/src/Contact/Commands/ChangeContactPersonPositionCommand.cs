/*
 * Command carrying a contact person's new position or job title as text.
 */
namespace FenbeRio.Contact.Commands
{
    public class ChangeContactPersonPositionCommand : Qualeria.Domain.Commands.Command
    {
        public string Position { get; set; }
    }
}
