/*
 * Sets whether a company contact is marked as invoiceable.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactIsInvoiceableCommand : Command
    {
        public bool IsInvoiceable { get; set; }
    }
}
