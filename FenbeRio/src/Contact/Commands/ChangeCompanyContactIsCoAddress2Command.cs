/*
 * Sets whether contact address slot two is a care-of address.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactIsCoAddress2Command : Command
    {
        public bool IsCoAddress { get; set; }
    }
}
