/*
 * Carries a new municipality number for contact address slot two.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactMunicipalityNo2Command : Command
    {
        public string MunicipalityNo { get; set; }
    }
}
