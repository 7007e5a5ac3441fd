/*
 * Command with the building number for slot 4; the update service fills it from the same post
 * address as slot 1.
 */
namespace FenbeRio.Contact.Commands
{
	public class ChangeContactPersonBuildingNo4Command : Qualeria.Domain.Commands.Command
	{
        public string BuildingNo { get; set; }
    }
}
