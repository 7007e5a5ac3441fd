/*
 * Plain address fields as the backend sends them, with no owner or type. AddressEntryDTO pairs one
 * of these with an AddressType.
 */
namespace FenbeRio.Contact.Model
{
    public class AddressDTO
    {
        public string Address { get; set; }
        public string ZipCode { get; set; }
        public string ZipCity { get; set; }
        public string Country { get; set; }
        public string CountryCode { get; set; }
        public string Municipality { get; set; }
        public string MunicipalityNo { get; set; }
        public string BuildingNo { get; set; }
    }
}
