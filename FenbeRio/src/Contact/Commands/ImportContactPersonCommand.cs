/*
 * Contact-person command made of plain strings with one unnumbered address, not the four numbered
 * slots of the all-fields create command. It has no category, company contact, invoiceable or
 * country code field.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ImportContactPersonCommand : Qualeria.Domain.Commands.Command
    {
        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Position { get; set; }

        public string Department { get; set; }

        public string Fax { get; set; }

        public string Phone { get; set; }

        public string Mobile { get; set; }

        public string WebSite { get; set; }

        public string Email { get; set; }

        public string Address { get; set; }

        public string ZipCode { get; set; }

        public string ZipCity { get; set; }

        public string Municipality { get; set; }

        public string Country { get; set; }

        public string CustomerReference { get; set; }
    }
}
