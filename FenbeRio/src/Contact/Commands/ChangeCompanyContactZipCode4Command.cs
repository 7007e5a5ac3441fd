/*
 * Carries a new postal code for contact address slot four.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactZipCode4Command : Command
    {
        public string ZipCode { get; set; }
    }
}
