using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.Json.Nodes;
using System.Threading;
using Autofac;
using FenbeRio.Company;
using FenbeRio.Contact;
using FenbeRio.Contact.Commands;
using FenbeRio.Contact.Enum;
using FenbeRio.Contact.Query;
using FenbeRio.CostLines.Model;
using FenbeRio.DataModel;
using FenbeRio.DbMigrations;
using FenbeRio.Services;
using FenbeRio.Supplier;
using Qualeria.Domain.Commands;
using Qualeria.MobileBackend;
using Qualeria.MobileBackend.DAL;
using Qualeria.MobileBackend.Services.Commands;
using Xunit;

namespace FenbeRio.Tests
{
    /// <summary>Issue 5: the app's data and services as the app wires them, on its SQLite file and the backend stand-in.</summary>
    public class DataTests
    {
        private static IRepositoryService Db => AutoFac.Resolve<IRepositoryService>();

        /// <summary>The first start, signed in, after the refresh the app starts when online (the company's addresses come last).</summary>
        private static void SignedIn()
        {
            TestDevice.Start(backend: true, user: "anna", password: "anna-pass", deepLink: true);
            Assert.Contains("[MainActivity]", TestDevice.Tap("Allow"));
            for (var i = 0; i < 200 && !Db.Load<CompanyAddress>().Any(); i++) Thread.Sleep(50);
        }

        /// <summary>A new person with its post address, stored as the customer screen stores it.</summary>
        private static ContactDb NewContact()
        {
            var contact = new ContactDb { Id = Guid.NewGuid(), FirstName = "Kari", LastName = "Nordmann", Phone = "111" };
            Db.AddOrUpdate(contact);
            Db.AddOrUpdate(new AddressDb { Id = Guid.NewGuid(), ContactId = contact.Id, AddressType = AddressType.PostAddress, Address = "Storgata", BuildingNo = "1", ZipCode = "5003", ZipCity = "Bergen" });
            return contact;
        }

        private static AddressDb PostAddress(Guid contactId) => Db.Load<AddressDb>(x => x.ContactId == contactId && x.AddressType == AddressType.PostAddress).Single();

        [Fact]
        public void StartCreatesTheDatabaseOnce()
        {
            SignedIn();
            Assert.True(File.Exists(AutoFac.Resolve<IPathHelper>().DatabasePath));
            foreach (var table in new[] { "CommandData", "VersionInfo", "ContactDb", "AddressDb", "Survey", "Company", "ProductItem", "SurveyResource", "SendEmailDb" })
                Assert.True(AutoFac.Resolve<ILocalDb>().IsTableCreated(table), table);
            Assert.False(AutoFac.Resolve<DbInit>().IsFirstRunOfApp());

            TestDevice.Relaunch();
            Assert.Equal("SmartTilbudTemplateStandard01.html", Db.Load<SystemSettings>().Single().SelectedTemplateName);
        }

        public class AddColumnMigration : Migration
        {
            public static int Applied;
            public override long Version => 20;
            public override string Description => "Add a column";
            public override void Apply() => Applied++;
        }

        public class FailingOnceMigration : Migration
        {
            public static int Tried;
            public override long Version => 21;
            public override string Description => "Fails once";
            public override void Apply()
            {
                if (++Tried == 1) throw new InvalidOperationException("disk full");
            }
        }

        [Fact]
        public void UpdateAppliesEachMigrationOnceAndRecordsIt_AFailedOneIsTriedAgain()
        {
            SignedIn();
            AddColumnMigration.Applied = FailingOnceMigration.Tried = 0;
            // Registered as the app registers its own (as Migration and as itself), so MigrationsFactory finds them.
            var builder = new ContainerBuilder();
            builder.RegisterType<AddColumnMigration>().As<Migration>().AsSelf();
            builder.RegisterType<FailingOnceMigration>().As<Migration>().AsSelf();
            builder.Update(AutoFac.Container);
            var update = AutoFac.Resolve<IUpdateService>();

            Assert.Throws<InvalidOperationException>(() => update.Update());
            Assert.Equal(new[] { 20L }, Db.Load<VersionInfo>().Select(x => x.Version));
            update.Update();
            update.Update();
            Assert.Equal((1, 2), (AddColumnMigration.Applied, FailingOnceMigration.Tried));
            Assert.Equal(new[] { "20 Add a column", "21 Fails once" }, Db.Load<VersionInfo>().Select(x => x.Version + " " + x.Description).OrderBy(x => x));
        }

        [Fact]
        public void CreateSurveyStoresItWithAnEmptyTemplateAndItsCostLineGroup()
        {
            SignedIn();
            var id = AutoFac.Resolve<ISurveyService>().CreateSurvey();
            var survey = Db.Get<Survey>(x => x.Id == id);
            Assert.Equal(survey.Date.AddDays(30), survey.ExpirationDate);
            Assert.True(Db.Get<Template>(x => x.SurveyId == id).IsTemplateEmpty());
            Assert.Equal("Tilbudsposter", Db.Load<SurveyCostlineGroup>(x => x.SurveyId == id).Single().Name);
        }

        [Fact]
        public void RefreshStoresContactsCompanyAndCountriesFromTheBackend()
        {
            SignedIn();
            var id = Guid.NewGuid();
            Assert.True(AutoFac.Resolve<ISyncCommandSender>().Send(new CreateCompanyContactWithAllFieldsCommand { Id = id, Name = "Bygg AS", Address1 = "Kaien", ZipCode1 = "5004", ZipCity1 = "Bergen" }));
            var dbInit = AutoFac.Resolve<DbInit>();
            dbInit.RefreshData();
            dbInit.RefreshDictionaries();

            var contact = Db.Get<ContactDb>(x => x.Id == id);
            Assert.Equal(("Bygg AS", true, true), (contact.GetName(), contact.WasSendToCloud, contact.IsUpdatableInCloud));
            Assert.Equal("5004", PostAddress(id).ZipCode);
            Assert.Equal("Fjordbygg AS", Db.Load<Company.Company>().Single().CompanyName);
            Assert.Equal("Strandkaien", Db.Load<CompanyAddress>().Single().StreetName);
            Assert.Equal("Norway", Db.Get<Country>(x => x.Code == "NO").Name);
        }

        [Fact]
        public void SaveContactSendsItAsCreateThenAsUpdate()
        {
            SignedIn();
            var contact = NewContact();
            var service = AutoFac.Resolve<ContactCommandService>();
            Assert.True(service.SaveContact(contact));
            contact = Db.Get<ContactDb>(x => x.Id == contact.Id);
            Assert.True(contact.WasSendToCloud && contact.IsUpdatableInCloud);
            contact.Phone = "222";
            contact.WasSendToCloud = false;
            Assert.True(service.SaveContact(contact));

            var types = File.ReadLines(TestDevice.Backend.DataFolder + "/commands.jsonl").Select(x => (string)JsonNode.Parse(x)["Command"]["Type"]).ToList();
            Assert.Equal("CreateContactPersonWithAllFieldsCommand", Assert.Single(types, x => x.StartsWith("Create")));
            Assert.Contains("ChangeContactPersonZipCity4Command", types);
            var held = Assert.Single(AutoFac.Resolve<IContactRegisterService>().GetAllContacts().ContactPersons);
            Assert.Equal(("222", "Storgata"), (held.Phone, held.Address));
        }

        [Fact]
        public void AContactThatFailedToSendIsNotMarkedAsSent()
        {
            SignedIn();
            var contact = NewContact();
            TestDevice.Backend.Dispose();
            Assert.False(AutoFac.Resolve<ContactCommandService>().SaveContact(contact));
            Assert.False(Db.Get<ContactDb>(x => x.Id == contact.Id).WasSendToCloud);
        }

        private class FirstSendFails : ISyncCommandSender
        {
            private int _sent;
            public bool Send(Command command) => _sent++ > 0;
        }

        [Fact]
        public void AnUpdateWithAFailedCommandReportsTheFailure()
        {
            SignedIn();
            Assert.False(new UpdateContactCommandService(new FirstSendFails(), Db).Save(NewContact()));
        }

        private class CompanyServiceDown : IApiCompanyService
        {
            public List<Company.Company> GetCompanies() => throw new HttpRequestException("down");
            public Company.Company GetCompanyItem() => throw new HttpRequestException("down");
        }

        [Fact]
        public void AFailedCompanyFetchKeepsTheStoredCompany()
        {
            SignedIn();
            var builder = new ContainerBuilder();
            builder.RegisterType<CompanyServiceDown>().As<IApiCompanyService>();
            builder.Update(AutoFac.Container);
            Assert.Throws<HttpRequestException>(() => AutoFac.Resolve<DbInit>().RefreshData());
            Assert.Equal("Fjordbygg AS", Db.Load<Company.Company>().Single().CompanyName);
        }

        [Fact]
        public void ImportStoresTheSuppliersGroupsAndProducts()
        {
            SignedIn();
            var products = AutoFac.Resolve<IProductService>();
            var supplier = Assert.Single(products.GetAllSuppliers());
            Assert.Equal(3, products.ImportFromCloud(supplier.AggregateId));
            Assert.Equal(2, Db.Load<ProductGroupItem>(x => x.SupplierId == supplier.AggregateId).Count);
            Assert.Contains(products.Get(), x => x.Name == "Kledning 19x148" && x.PriceToCustomer == 37.2m);
        }

        [Fact]
        public void RefreshReplacesAddressesAndKeepsAnUnsentEdit()
        {
            SignedIn();
            var contact = NewContact();
            AutoFac.Resolve<ContactCommandService>().SaveContact(contact);
            var dbInit = AutoFac.Resolve<DbInit>();
            dbInit.RefreshData();
            dbInit.RefreshData();
            Assert.Equal("Storgata", PostAddress(contact.Id).Address);

            contact = Db.Get<ContactDb>(x => x.Id == contact.Id);
            contact.Phone = "333";
            contact.WasSendToCloud = false;
            Db.AddOrUpdate(contact);
            dbInit.RefreshData();
            contact = Db.Get<ContactDb>(x => x.Id == contact.Id);
            Assert.Equal(("333", false), (contact.Phone, contact.WasSendToCloud));
        }
    }
}
