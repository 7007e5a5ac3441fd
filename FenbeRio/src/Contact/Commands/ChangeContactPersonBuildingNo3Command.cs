/*
 * Command with the building number for address slot 3 of a contact person.
 */
namespace FenbeRio.Contact.Commands
{
	public class ChangeContactPersonBuildingNo3Command : Qualeria.Domain.Commands.Command
	{
        public string BuildingNo { get; set; }
    }
}
