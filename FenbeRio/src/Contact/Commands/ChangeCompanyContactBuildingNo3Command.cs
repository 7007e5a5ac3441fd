/*
 * Carries a new building number for contact address slot three.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactBuildingNo3Command : Command
    {
        public string BuildingNo { get; set; }
    }
}
