/*
 * Carries a new postal code for contact address slot one.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactZipCode1Command : Command
    {
        public string ZipCode { get; set; }
    }
}
