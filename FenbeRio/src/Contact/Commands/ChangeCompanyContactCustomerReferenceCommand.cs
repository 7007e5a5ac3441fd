/*
 * Carries a new customer reference for a company contact.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactCustomerReferenceCommand : Command
    {
        public string CustomerReference { get; set; }
    }
}
