/*
 * Carries a new postal city for contact address slot two.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactZipCity2Command : Command
    {
        public string ZipCity { get; set; }
    }
}
