/*
 * Carries a new web site address for a company contact.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactWebSiteCommand : Command
    {
        public string WebSite { get; set; }
    }
}
