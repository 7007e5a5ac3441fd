/*
 * Command carrying a contact person's new department name as plain text.
 */
namespace FenbeRio.Contact.Commands
{
	public class ChangeContactPersonDepartmentCommand : Qualeria.Domain.Commands.Command
	{
		public string Department { get; set; }
	}	
}
