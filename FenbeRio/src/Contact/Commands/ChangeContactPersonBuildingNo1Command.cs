/*
 * Command with the building number for slot 1; the update service fills it from the post address.
 */
namespace FenbeRio.Contact.Commands
{
	public class ChangeContactPersonBuildingNo1Command : Qualeria.Domain.Commands.Command
	{
        public string BuildingNo { get; set; }
    }
}
