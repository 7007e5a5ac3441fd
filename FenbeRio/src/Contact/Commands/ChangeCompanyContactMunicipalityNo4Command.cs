/*
 * Carries a new municipality number for contact address slot four.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactMunicipalityNo4Command : Command
    {
        public string MunicipalityNo { get; set; }
    }
}
