/*
 * Carries a new postal code for contact address slot two.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactZipCode2Command : Command
    {
        public string ZipCode { get; set; }
    }
}
