/*
 * Sets whether contact address slot four is a care-of address.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactIsCoAddress4Command : Command
    {
        public bool IsCoAddress { get; set; }
    }
}
