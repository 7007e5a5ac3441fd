/*
 * Sets whether contact address slot three is a care-of address.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactIsCoAddress3Command : Command
    {
        public bool IsCoAddress { get; set; }
    }
}
