using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;
using Qualeria.Domain.Commands;
using Qualeria.MobileBackend.DAL;
using Qualeria.MobileBackend.Model;
using Qualeria.MobileBackend.Services;
using Qualeria.MobileBackend.Services.Commands;
using Qualeria.MobileBackend.Services.Identity;
using Qualeria.MobileBackend.Utils;
using Xunit;

namespace Qualeria.MobileBackend.Tests
{
    public class OnlineJobsTests
    {
        private const string Contacts = "api/query/ContactRegisterService/GetAllContactsWithMetaData";

        [Fact]
        public void LogsOnWithPasswordAndRefreshesTheTokenOnce()
        {
            using (TestHost.StartOnline())
            {
                var logon = AutoFac.Resolve<ILogonServiceInternal>();
                var token = logon.Logon(TestLogon.User, TestLogon.Password);
                var renewed = logon.ReLogon(TestLogon.User, token.RefreshToken);
                Assert.NotEqual(token.SecurityToken, renewed.SecurityToken);
                Assert.False(renewed.NeedsToBeRenewed());
                Assert.Throws<TokenExpiredException>(() => logon.ReLogon(TestLogon.User, token.RefreshToken));
            }
        }

        [Fact]
        public void AWrongPasswordIsRejectedAsUnauthorized()
        {
            using (TestHost.StartOnline())
            {
                var error = Assert.Throws<LogonException>(() => AutoFac.Resolve<ILogonServiceInternal>().Logon(TestLogon.User, "wrong"));
                Assert.Equal(HttpStatusCode.Unauthorized, error.StatusCode);
            }
        }

        [Fact]
        public void ALogonWithTheIdentityServerUnreachableIsALogonException()
        {
            TestHost.StartOnline().Dispose();
            Assert.Throws<LogonException>(() => AutoFac.Resolve<ILogonServiceInternal>().Logon(TestLogon.User, TestLogon.Password));
        }

        [Fact]
        public void ReadsUserInfoAndRefusesTheLicence()
        {
            using (TestHost.StartOnline())
            {
                var logon = AutoFac.Resolve<ILogonServiceInternal>();
                var info = logon.GetUserInfo(AutoFac.Resolve<ILogonService>().GetToken());
                Assert.Equal(("anna@fjordbygg.example", "773f37b9-7bbc-4a99-ad7b-e8272e631302"), (info.Email, info.CompanyId));
                Assert.Empty(info.Licenses);
                Assert.False(logon.HasLicences(info.Licenses));
                Assert.Throws<TokenExpiredException>(() => logon.GetUserInfo("stale"));
            }
        }

        [Fact]
        public void SendsACommandNowAndLearnsWhenTheServerRejectsIt()
        {
            using (TestHost.StartOnline())
            {
                var sender = AutoFac.Resolve<ISyncCommandSender>();
                var id = Guid.NewGuid();
                Assert.True(sender.Send(new CreateContactPersonWithAllFieldsCommand { Id = id, FirstName = "Kari", LastName = "Nord", ZipCode1 = "5003" }));
                Assert.False(sender.Send(new CreateContactPersonWithAllFieldsCommand { Id = id, FirstName = "Again" }));

                var person = AutoFac.Resolve<ISyncQueryService>().Get<JObject>(Contacts)["ContactPersons"].Single();
                Assert.Equal(("Kari Nord", "5003"), ((string)person["FullName"], (string)person["Addresses"][0]["Address"]["ZipCode"]));
            }
        }

        [Fact]
        public void QueuedCommandsAreSentInOrderAndARejectedOneIsDropped()
        {
            using (TestHost.StartOnline())
            {
                var commands = AutoFac.Resolve<ICommandService>();
                var id = Guid.NewGuid();
                commands.EnqueueCommand(new CreateContactPersonWithAllFieldsCommand { Id = id, FirstName = "Kari" });
                commands.EnqueueCommand(new ChangeContactPersonFirstNameCommand { Id = Guid.NewGuid(), Name = "Nobody" });
                commands.EnqueueCommand(new ChangeContactPersonFirstNameCommand { Id = id, Name = "Karin" });

                Assert.False(commands.SendAllCommands());
                Assert.Equal(0, commands.GetUnsentCommandsCount());
                var persons = AutoFac.Resolve<ISyncQueryService>().Get<JObject>(Contacts)["ContactPersons"];
                Assert.Equal("Karin", (string)persons.Single()["FirstName"]);
            }
        }

        [Fact]
        public void UploadsFilesAsDocumentsAndDownloadsThemBack()
        {
            using (TestHost.StartOnline())
            {
                var photo = Path.Combine(AutoFac.Resolve<IPathHelper>().LocalAttachmentsFolder, "photo.png");
                File.WriteAllBytes(photo, new byte[] { 1, 2, 3 });
                var uploads = AutoFac.Resolve<IFileUploadService>();
                var owner = Guid.NewGuid();

                var uploaded = uploads.UploadFile(owner, new FileUploadService.FileObject { Filename = photo, Title = "Photo" });
                var downloaded = AutoFac.Resolve<IQueryService>().GetFile(uploaded.Filename, owner.ToString(), uploaded.Id.ToString());
                Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(downloaded));

                uploads.AddFiles(owner, new List<FileUploadService.FileObject> { new FileUploadService.FileObject { Filename = photo } });
                uploads.UploadFiles();
                Assert.Equal(0, uploads.GetUnsentImagesCount());
                var commands = AutoFac.Resolve<ICommandService>();
                Assert.Equal(2, commands.GetUnsentCommandsCount());
                Assert.True(commands.SendAllCommands());
            }
        }

        [Fact]
        public void QueriesAreCachedForOfflineUseButOnlineOnlyQueriesAreNot()
        {
            var backend = TestHost.StartOnline();
            var url = AutoFac.Resolve<IUrlBuilder>().AddUrl("api/query/CountryCodesService/GetCountriesForLanguage").AddParameter("languageCode", "nb-NO").Build();
            var queries = AutoFac.Resolve<IQueryService>();
            Assert.Contains(queries.Get<List<Country>>(url), c => c.Code == "NO" && c.Name == "Norge");
            Assert.Equal(3, AutoFac.Resolve<ISyncQueryService>().Get<List<Country>>(url).Count);

            backend.Dispose();
            Assert.Equal(3, queries.GetPreferOffline<List<Country>>(url).Count);
            Assert.Throws<NetworkException>(() => AutoFac.Resolve<ISyncQueryService>().Get<List<Country>>(url));
            AutoFac.Resolve<IOnlineService>().SetOffline();
            Assert.Equal("Norge", queries.Get<List<Country>>(url).First().Name);
        }

        [Fact]
        public void AnUnauthorizedCallLogsOnAgainAndIsRetried()
        {
            using (TestHost.StartOnline())
            {
                var logon = (TestLogon)AutoFac.Resolve<ILogonService>();
                logon.Token = new Token { SecurityToken = "stale" };
                Assert.True(AutoFac.Resolve<ISyncCommandSender>().Send(new CreateContactPersonWithAllFieldsCommand { Id = Guid.NewGuid(), FirstName = "Kari" }));
                Assert.NotEqual("stale", logon.Token.SecurityToken);
                logon.Token = new Token { SecurityToken = "stale" };
                var suppliers = AutoFac.Resolve<ISyncQueryService>().Get<JArray>("api/query/SupplierService/GetAllSuppliersForCompany");
                Assert.Equal("Byggvarehuset AS", (string)suppliers.Single()["Name"]);
            }
        }
    }

    public class Country
    {
        public string Code { get; set; }
        public string Name { get; set; }
    }

    public class CreateContactPersonWithAllFieldsCommand : Command
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string ZipCode1 { get; set; }
    }

    public class ChangeContactPersonFirstNameCommand : Command
    {
        public string Name { get; set; }
    }
}
