/*
 * Carries a new postal city for contact address slot one.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactZipCity1Command : Command
    {
        public string ZipCity { get; set; }
    }
}
