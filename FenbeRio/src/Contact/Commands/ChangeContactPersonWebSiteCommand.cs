/*
 * Command carrying a contact person's new web site as plain text.
 */
using Qualeria.Domain.Commands;
using FenbeRio.Contact.Enum;

namespace FenbeRio.Contact.Commands
{
	public class ChangeContactPersonWebSiteCommand : Qualeria.Domain.Commands.Command
	{
		public string WebSite { get; set; }
	}	
}
