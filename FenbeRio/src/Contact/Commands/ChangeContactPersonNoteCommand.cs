/*
 * Command carrying a contact person's new free-text note as a single string.
 */
using Qualeria.Domain.Commands;
using FenbeRio.Contact.Enum;

namespace FenbeRio.Contact.Commands
{
	public class ChangeContactPersonNoteCommand : Qualeria.Domain.Commands.Command
	{
		public string Note { get; set; }

	}	
}
