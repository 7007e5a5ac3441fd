/*
 * Declares no fields of its own; it holds only what the Command base carries.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class RemoveCompanyContactCommand : Command
    {
    }
}
