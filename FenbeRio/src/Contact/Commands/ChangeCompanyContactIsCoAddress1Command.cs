/*
 * Sets whether contact address slot one is a care-of address.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactIsCoAddress1Command : Command
    {
        public bool IsCoAddress { get; set; }
    }
}
