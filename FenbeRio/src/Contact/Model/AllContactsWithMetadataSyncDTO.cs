/*
 * One backend payload holding contact metadata, relations, company contacts and contact persons.
 */
namespace FenbeRio.Contact.Model
{
    public class AllContactsWithMetadataSyncDTO
    {
        public ContactMetadataDTO[] ContactIdLastModifiedMap { get; set; }
        public ContactRelation[] ContactRelations { get; set; }
        public CompanyContactDTO[] CompanyContacts { get; set; }
        public ContactPersonDTO[] ContactPersons { get; set; }
    }
}
