/*
 * Carries a new municipality number for contact address slot one.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactMunicipalityNo1Command : Command
    {
        public string MunicipalityNo { get; set; }
    }
}
