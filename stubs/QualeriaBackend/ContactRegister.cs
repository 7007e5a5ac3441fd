// Stand-in for the backend's contact register: each company's contacts as built from the contact
// commands it received (Create*WithAllFields/Create*, Change* field and address-slot updates,
// Remove*), answered in the shape of the app's AllContactsWithMetadataSyncDTO. ContactType is
// 0 for a person and 1 for a company; address slot n is sent with AddressType n.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace QualeriaBackend
{
    public class ContactRegister
    {
        private const string SlotFields = "Address|CoAddress|IsCoAddress|ZipCode|ZipCity|Country|CountryCode|Municipality|MunicipalityNo|BuildingNo";
        private static readonly Regex Create = new Regex("^Create(ContactPerson|CompanyContact)(WithAllFields)?Command$");
        private static readonly Regex Remove = new Regex("^Remove(ContactPerson|CompanyContact)Command$");
        private static readonly Regex ChangeSlot = new Regex("^Change(ContactPerson|CompanyContact)(" + SlotFields + ")([1-4])Command$");
        private static readonly Regex Change = new Regex("^Change(ContactPerson|CompanyContact)(FirstName|LastName|FirstAndLastName|Name|Email|EmailAddress|"
            + "OrganizationNumber|Phone|Mobile|Fax|WebSite|Note|Position|Department|Category|CategoryId|AccountNo|Employees|CustomerReference|"
            + "IsInvoiceable|AddressType|Image)Command$");
        private static readonly Regex Slot = new Regex("^(" + SlotFields + ")([1-4])$");

        private readonly Dictionary<string, Dictionary<Guid, JsonObject>> _companies = new Dictionary<string, Dictionary<Guid, JsonObject>>();

        public static bool Handles(string type)
        {
            return Create.IsMatch(type) || Remove.IsMatch(type) || ChangeSlot.IsMatch(type) || Change.IsMatch(type);
        }

        /// <summary>
        /// Applies one contact command to the company's register; returns the reason when it can't.
        /// </summary>
        public string Apply(string cid, string type, Guid id, JsonObject data, DateTime received)
        {
            var contacts = Contacts(cid);
            var contactType = type.Contains("ContactPerson") ? 0 : 1;
            if (Create.IsMatch(type))
            {
                if (contacts.ContainsKey(id))
                    return "A contact with this Id already exists";
                var created = new JsonObject { ["ContactType"] = contactType, ["Slots"] = new JsonObject() };
                foreach (var property in data)
                    Set(created, property.Key, property.Value);
                created["Id"] = id.ToString();
                created["CompanyId"] = cid;
                if (((int?)created["ContactNumber"] ?? 0) <= 0)
                    created["ContactNumber"] = contacts.Values.Select(c => (int)c["ContactNumber"]).DefaultIfEmpty(0).Max() + 1;
                created["LastModifiedUtcTicks"] = received.Ticks;
                contacts[id] = created;
                return null;
            }

            if (!contacts.TryGetValue(id, out var contact) || (int)contact["ContactType"] != contactType)
                return "There is no such contact";
            if (Remove.IsMatch(type))
            {
                contacts.Remove(id);
                return null;
            }

            var slot = ChangeSlot.Match(type);
            var field = Change.Match(type).Groups[2].Value;
            var values = data.Where(p => p.Key != "Id").ToList();
            if (slot.Success)
                Set(contact, slot.Groups[2].Value + slot.Groups[3].Value, data[slot.Groups[2].Value]);
            else if (field == "Image")
                contact["ImageBlobReferenceId"] = data["TemporaryStorageId"]?.DeepClone();
            else if (values.Count == 1)
                contact[field == "EmailAddress" ? "Email" : field] = values[0].Value?.DeepClone();
            else
                values.ForEach(p => contact[p.Key] = p.Value?.DeepClone());
            contact["LastModifiedUtcTicks"] = received.Ticks;
            return null;
        }

        public JsonObject AllContactsWithMetaData(string cid)
        {
            var contacts = Contacts(cid).Values.ToList();
            var persons = contacts.Where(c => (int)c["ContactType"] == 0).ToList();
            return new JsonObject
            {
                ["ContactIdLastModifiedMap"] = new JsonArray(contacts.Select(c => (JsonNode)new JsonObject
                {
                    ["Id"] = c["Id"].DeepClone(), ["ContactType"] = c["ContactType"].DeepClone(), ["LastModifiedUtcTicks"] = c["LastModifiedUtcTicks"].DeepClone()
                }).ToArray()),
                ["ContactRelations"] = new JsonArray(persons.Where(p => Guid.TryParse((string)p["CompanyContactId"], out var parent) && Contacts(cid).ContainsKey(parent))
                    .Select(p => (JsonNode)new JsonObject { ["Id"] = p["Id"].DeepClone(), ["ParentId"] = p["CompanyContactId"].DeepClone(), ["ChildId"] = p["Id"].DeepClone() }).ToArray()),
                ["CompanyContacts"] = new JsonArray(contacts.Except(persons).Select(Dto).ToArray()),
                ["ContactPersons"] = new JsonArray(persons.Select(Dto).ToArray())
            };
        }

        private Dictionary<Guid, JsonObject> Contacts(string cid)
        {
            if (!_companies.TryGetValue(cid, out var contacts))
                _companies[cid] = contacts = new Dictionary<Guid, JsonObject>();
            return contacts;
        }

        /// <summary>
        /// Sets a field, or a field of a numbered address slot (e.g. ZipCode1).
        /// </summary>
        private static void Set(JsonObject contact, string key, JsonNode value)
        {
            var slot = Slot.Match(key);
            if (!slot.Success)
            {
                contact[key] = value?.DeepClone();
                return;
            }
            var slots = contact["Slots"].AsObject();
            if (slots[slot.Groups[2].Value] == null)
                slots[slot.Groups[2].Value] = new JsonObject();
            slots[slot.Groups[2].Value][slot.Groups[1].Value] = value?.DeepClone();
        }

        private static JsonNode Dto(JsonObject contact)
        {
            var dto = contact.DeepClone().AsObject();
            var slots = dto["Slots"].AsObject();
            dto.Remove("Slots");
            dto["Addresses"] = new JsonArray(slots.Where(s => s.Value.AsObject().Any(f => f.Value != null))
                .Select(s => (JsonNode)new JsonObject { ["AddressType"] = int.Parse(s.Key), ["Address"] = s.Value.DeepClone() }).ToArray());
            dto["Address"] = slots["1"]?["Address"]?.DeepClone();
            if ((int)dto["ContactType"] == 0)
                dto["FullName"] = ((string)dto["FirstName"] + " " + (string)dto["LastName"]).Trim();
            return dto;
        }
    }
}
