/*
 * Command with the building number for address slot 2 of a contact person.
 */
namespace FenbeRio.Contact.Commands
{
	public class ChangeContactPersonBuildingNo2Command : Qualeria.Domain.Commands.Command
	{
        public string BuildingNo { get; set; }
    }
}
