/*
 * Carries new note text for a company contact.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactNoteCommand : Command
    {
        public string Note { get; set; }
    }
}
