/*
 * Command that sets whether a contact person can be invoiced, as a flag.
 */
namespace FenbeRio.Contact.Commands
{
	public class ChangeContactPersonIsInvoiceableCommand : Qualeria.Domain.Commands.Command
	{
        public bool IsInvoiceable { get; set; }
    }
}
