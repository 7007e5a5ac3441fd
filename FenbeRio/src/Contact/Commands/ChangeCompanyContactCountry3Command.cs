/*
 * Carries a new country name for contact address slot three.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactCountry3Command : Command
    {
        public string Country { get; set; }
    }
}
