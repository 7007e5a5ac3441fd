/*
 * Command whose Name property takes the last name, because the update service maps LastName onto
 * Name.
 */
namespace FenbeRio.Contact.Commands
{
    public class ChangeContactPersonLastNameCommand : Qualeria.Domain.Commands.Command
	{
        public string Name { get; set; }
	}	
}
