/*
 * Carries a new postal code for contact address slot three.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactZipCode3Command : Command
    {
        public string ZipCode { get; set; }
    }
}
