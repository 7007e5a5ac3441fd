/*
 * Carries a new postal city for contact address slot three.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactZipCity3Command : Command
    {
        public string ZipCity { get; set; }
    }
}
