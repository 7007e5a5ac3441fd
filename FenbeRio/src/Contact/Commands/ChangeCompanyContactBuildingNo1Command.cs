/*
 * Carries a new building number for contact address slot one.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactBuildingNo1Command : Command
    {
        public string BuildingNo { get; set; }
    }
}
