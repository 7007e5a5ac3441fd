/*
 * Command carrying a contact person's new customer reference as plain text.
 */
namespace FenbeRio.Contact.Commands
{
    public class ChangeContactPersonCustomerReferenceCommand : Qualeria.Domain.Commands.Command
    {
        public string CustomerReference { get; set; }
    }
}
