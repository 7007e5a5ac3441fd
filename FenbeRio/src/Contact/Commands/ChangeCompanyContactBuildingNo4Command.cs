/*
 * Carries a new building number for contact address slot four.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactBuildingNo4Command : Command
    {
        public string BuildingNo { get; set; }
    }
}
