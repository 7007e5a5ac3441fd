/*
 * Carries a new municipality number for contact address slot three.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactMunicipalityNo3Command : Command
    {
        public string MunicipalityNo { get; set; }
    }
}
