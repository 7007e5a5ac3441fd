/*
 * Command whose Name property takes the first name, because the update service maps FirstName onto
 * Name.
 */
namespace FenbeRio.Contact.Commands
{
	public class ChangeContactPersonFirstNameCommand : Qualeria.Domain.Commands.Command
	{
		public string Name { get; set; }
	}	
}
