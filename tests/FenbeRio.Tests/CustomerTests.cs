using System;
using System.Linq;
using Android.App;
using FenbeRio.Contact;
using FenbeRio.Contact.Commands;
using FenbeRio.Contact.Enum;
using FenbeRio.DataModel;
using Qualeria.MobileBackend;
using Qualeria.MobileBackend.DAL;
using Qualeria.MobileBackend.Services.Commands;
using Xunit;

namespace FenbeRio.Tests
{
    /// <summary>Issue 8: the survey's customer section, its picker and the apps it opens.</summary>
    public class CustomerTests
    {
        private static IRepositoryService Db => AutoFac.Resolve<IRepositoryService>();

        /// <summary>Signed in on a new phone, the start's refresh has stored the countries; a new survey's customer section.</summary>
        private static string NewSurveyCustomer()
        {
            TestDevice.Start(backend: true, user: "anna", password: "anna-pass", deepLink: true);
            TestDevice.Tap("Allow");
            Assert.True(AndroidDevice.WaitUntil(() => Db.Get<Country>(x => x.Code == "NO") != null));
            TestDevice.Tap("Add new");
            return TestDevice.Tap("Customer");
        }

        /// <summary>A new company customer typed in and the section left.</summary>
        private static void NewCompanyCustomer()
        {
            NewSurveyCustomer();
            TestDevice.Type("Firmanavn", "Kystbygg AS");
            TestDevice.Type("Telefon", "55 44 33 22");
            TestDevice.Type("Mobil", "900 11 222");
            TestDevice.Type("E-post", "post@kystbygg.example");
            TestDevice.Type("Adresse", "Sjøgata");
            TestDevice.Type("Husnr.", "3");
            TestDevice.Type("Postnr.", "5003");
            TestDevice.Type("Poststed", "Bergen");
            TestDevice.Tap("Survey");
        }

        [Fact]
        public void PickingAContactTheBackendHoldsPutsItOnTheSurvey()
        {
            NewSurveyCustomer();
            var id = Guid.NewGuid();
            Assert.True(AutoFac.Resolve<ISyncCommandSender>().Send(new CreateCompanyContactWithAllFieldsCommand
            {
                Id = id, Name = "Havbruk AS", Phone = "55112233", Address1 = "Kaigata", ZipCode1 = "5016", ZipCity1 = "Bergen"
            }));
            // A picker left without a choice, in a section built before this one, must not take the pick.
            TestDevice.Tap("Velg kunde");
            TestDevice.Back();
            TestDevice.Tap("Survey");
            TestDevice.Tap("Customer");
            var screen = TestDevice.Tap("Velg kunde");
            Assert.Contains("page: CustomerListPage", screen);
            Assert.Contains("- Havbruk AS", screen);

            screen = TestDevice.Tap("Havbruk AS");
            Assert.Contains("Entry \"Firmanavn\": Havbruk AS", screen);
            Assert.Contains("Entry \"Adresse\": Kaigata", screen);
            Assert.Equal(id, Db.Load<Survey>().Single().ContactId);
        }

        [Fact]
        public void PickingACompanyAfterAPersonKeepsNoneOfThePersonsNamesOrAddress()
        {
            NewSurveyCustomer();
            var company = Guid.NewGuid();
            var sender = AutoFac.Resolve<ISyncCommandSender>();
            Assert.True(sender.Send(new CreateContactPersonWithAllFieldsCommand { Id = Guid.NewGuid(), FirstName = "Kari", LastName = "Nordmann", Address1 = "Kaigata" }));
            Assert.True(sender.Send(new CreateCompanyContactWithAllFieldsCommand { Id = company, Name = "Havbruk AS" }));
            TestDevice.Tap("Velg kunde");
            Assert.Contains("Entry \"Adresse\": Kaigata", TestDevice.Tap("Nordmann Kari"));
            TestDevice.Tap("Velg kunde");
            Assert.DoesNotContain("Kaigata", TestDevice.Tap("Havbruk AS"));
            TestDevice.Type("Telefon", "55 11 22 33");
            TestDevice.Tap("Survey");

            var contact = Db.Get<ContactDb>(x => x.Id == company);
            Assert.Equal(("55 11 22 33", null, null), (contact.Phone, contact.FirstName, contact.LastName));
            Assert.Equal("", Db.Load<AddressDb>(x => x.ContactId == company).Single().Address);
        }

        [Fact]
        public void NewCompanyCustomerIsStoredForUpload()
        {
            NewCompanyCustomer();
            var survey = Db.Load<Survey>().Single();
            var contact = Db.Load<ContactDb>().Single();
            Assert.Equal(contact.Id, survey.ContactId);
            Assert.Equal((ContactType.Company, "Kystbygg AS", false, false), (contact.ContactType, contact.Name, contact.WasSendToCloud, contact.IsUpdatableInCloud));
            var address = Db.Load<AddressDb>(x => x.ContactId == contact.Id).Single();
            Assert.Equal((AddressType.PostAddress, "Sjøgata", "3", "5003", "Bergen", "Norway", "NO"),
                (address.AddressType, address.Address, address.BuildingNo, address.ZipCode, address.ZipCity, address.Country, address.CountryCode));
        }

        [Fact]
        public void EditedCustomerIsStoredAgainInItsRows()
        {
            NewCompanyCustomer();
            var screen = TestDevice.Tap("Customer");
            Assert.Contains("Entry \"Firmanavn\": Kystbygg AS", screen);
            TestDevice.Type("Telefon", "55 00 00 01");
            TestDevice.Type("Adresse", "Nygata");
            TestDevice.Back();

            var contact = Db.Load<ContactDb>().Single();
            Assert.Equal(("55 00 00 01", false), (contact.Phone, contact.WasSendToCloud));
            Assert.Equal("Nygata", Db.Load<AddressDb>().Single().Address);
        }

        [Fact]
        public void PhoneMailAndMapTapsOpenTheirApps()
        {
            NewCompanyCustomer();
            TestDevice.Tap("Customer");
            TestDevice.Tap("Ring telefon");
            TestDevice.Tap("Ring mobil");
            TestDevice.Tap("Send e-post");
            TestDevice.Tap("Vis i kart");
            var opened = TestDevice.Output.Where(x => x.StartsWith("started in another app")).Select(x => x.Substring(x.IndexOf("dat=") + 4)).ToList();
            Assert.Equal(new[] { "tel:55 44 33 22 }", "tel:900 11 222 }", "mailto:post@kystbygg.example?subject=Befaring }", "geo:0,0?q=Sj%C3%B8gata%203%2C%205003%20Bergen }" }, opened);
        }
    }
}
