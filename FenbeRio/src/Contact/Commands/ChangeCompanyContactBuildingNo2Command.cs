/*
 * Carries a new building number for contact address slot two.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactBuildingNo2Command : Command
    {
        public string BuildingNo { get; set; }
    }
}
