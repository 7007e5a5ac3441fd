/*
 * Carries a new country name for contact address slot one.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactCountry1Command : Command
    {
        public string Country { get; set; }
    }
}
