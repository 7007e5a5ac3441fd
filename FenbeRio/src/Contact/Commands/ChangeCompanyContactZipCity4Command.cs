/*
 * Carries a new postal city for contact address slot four.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactZipCity4Command : Command
    {
        public string ZipCity { get; set; }
    }
}
