using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Android.App;
using FenbeRio.DataModel;
using FenbeRio.Pages.Survey.Sections.Send;
using Qualeria.MobileBackend;
using Qualeria.MobileBackend.DAL;
using Qualeria.MobileBackend.Services;
using Xunit;

namespace FenbeRio.Tests
{
    /// <summary>Issue 11: the survey uploaded, with its offer, e-mailed; the draft, the refusals and the user's data.</summary>
    public class SendTests
    {
        private static IRepositoryService Db => AutoFac.Resolve<IRepositoryService>();

        /// <summary>Signed in on a new phone: a new survey at Storgata 1 for a new company customer, its send page.</summary>
        private static string SendPageOfNewSurvey(bool template = false, bool photo = false)
        {
            TestDevice.Start(backend: true, user: "anna", password: "anna-pass", deepLink: true);
            TestDevice.Tap("Allow");
            TestDevice.Tap("Add new");
            TestDevice.Type("Address", "Storgata 1");
            TestDevice.Tap("Customer");
            TestDevice.Type("Firmanavn", "Nordbygg AS");
            TestDevice.Type("E-post", "post@nordbygg.example");
            if (template)
            {
                TestDevice.Tap("Offer template");
                TestDevice.Tap("Ok");
            }
            if (photo)
            {
                TestDevice.Tap("Images");
                TestDevice.Tap("Take photo");
                TestDevice.Tap("Allow");
            }
            return TestDevice.Tap("Send");
        }

        private static JsonObject[] Commands(string type)
        {
            var file = Path.Combine(TestDevice.Backend.DataFolder, "commands.jsonl");
            return (File.Exists(file) ? File.ReadAllLines(file) : new string[0]).Select(l => JsonNode.Parse(l)["Command"])
                .Where(c => (string)c["Type"] == type).Select(c => (JsonObject)c["Data"]).ToArray();
        }

        private static string[] Outbox()
        {
            var folder = Path.Combine(TestDevice.Backend.DataFolder, "outbox");
            return Directory.Exists(folder) ? Directory.GetFiles(folder).Select(File.ReadAllText).ToArray() : new string[0];
        }

        [Fact]
        public void UploadingASurveySendsTheCustomerTheSurveyAndThePhotoAndArchivesIt()
        {
            var screen = SendPageOfNewSurvey(photo: true);
            Assert.Contains("Entry \"Mail til\": post@nordbygg.example", screen);
            Assert.Contains("skal der sendes et tomt tilbud", TestDevice.Tap("Upload til"));
            Assert.Contains("Dit tilbud er nu upløaded til portalen", TestDevice.Tap("Ok"));
            Assert.Contains("page: ListPage \"Active offers\"", TestDevice.Tap("Ok"));

            Assert.Equal("Nordbygg AS", (string)Assert.Single(Commands("CreateCompanyContactWithAllFieldsCommand"))["Name"]);
            var survey = Assert.Single(Commands("CreateSurveyCommand"));
            Assert.Equal("Nordbygg AS", (string)survey["CustomerName"]);
            var picture = Assert.Single(survey["Pictures"].AsArray());
            Assert.True(File.Exists(Path.Combine(TestDevice.Backend.DataFolder, "files", (string)picture["TemporaryStorageId"], (string)picture["FileName"])));
            var row = Assert.Single(Db.Load<Survey>());
            Assert.True(row.IsSuveyUploaded && row.IsArchived);
            Assert.Contains("- Nordbygg AS | Storgata 1", TestDevice.Tap("Archive"));
        }

        [Fact]
        public void UploadingASurveyWithATemplateGeneratesItsOffer()
        {
            SendPageOfNewSurvey(template: true);
            Assert.Contains("Dit tilbud er nu upløaded til portalen", TestDevice.Tap("Upload til"));
            var command = Assert.Single(Commands("CreateSurveyAndGenerateOfferCommand"));
            Assert.Empty(Commands("CreateSurveyCommand"));
            Assert.False(string.IsNullOrWhiteSpace((string)command["DocumentHtml"]));
            Assert.Equal(Db.Load<Survey>().Single().ApiOfferId, Guid.Parse((string)command["OfferId"]));
        }

        [Fact]
        public void SendingByEmailMailsTheOfferAndArchivesTheSurvey()
        {
            SendPageOfNewSurvey(template: true);
            var screen = TestDevice.Tap("Send mail");
            Assert.Contains("Du har nu sendt din email med tilbud til : post@nordbygg.example", screen);
            Assert.DoesNotContain("- Nordbygg AS", TestDevice.Tap("Ok"));

            var mail = Assert.Single(Outbox());
            Assert.Contains("To: post@nordbygg.example, anna@fjordbygg.example", mail);
            var offerId = Db.Load<Survey>().Single().ApiOfferId.ToString();
            Assert.Equal(offerId, (string)Assert.Single(Commands("SendOfferItemCommand"))["OfferId"]);
            Assert.Contains("- Nordbygg AS | Storgata 1", TestDevice.Tap("Archive"));
        }

        [Fact]
        public void AMailTheBackendFailsToSendIsReportedAsFailed()
        {
            SendPageOfNewSurvey(template: true);
            File.WriteAllText(Path.Combine(TestDevice.Backend.DataFolder, "outbox"), "");
            Assert.Contains("Afsendelse af mail fejlede!", TestDevice.Tap("Send mail"));
        }

        [Fact]
        public void AWrongAddressAnEmptyTemplateAndNoNetworkSendNothing()
        {
            SendPageOfNewSurvey();
            TestDevice.Type("Mail til", "post@nordbygg");
            Assert.Contains("Modtager skal have en gyldig email format", TestDevice.Tap("Send mail"));
            TestDevice.Tap("Ok");
            TestDevice.Type("Mail til", "post@nordbygg.example; regnskap(at)nordbygg");
            Assert.Contains("Modtager skal have en gyldig email format", TestDevice.Tap("Send mail"));
            TestDevice.Tap("Ok");
            TestDevice.Type("Mail til", "post@nordbygg.example; regnskap@nordbygg.example");
            Assert.Contains("Skabelon er ikke udfyldt", TestDevice.Tap("Send mail"));
            TestDevice.Tap("Ok");
            AndroidDevice.SetConnectivity(null);
            Assert.Contains("No internet connection", TestDevice.Tap("Upload til"));
            TestDevice.Tap("Ok");

            Assert.Empty(Commands("CreateSurveyCommand"));
            Assert.False(Db.Load<Survey>().Single().IsArchived);
        }

        [Fact]
        public void ASignInThatNeedsTheUserAsksToLogInAgain()
        {
            SendPageOfNewSurvey(template: true);
            AndroidDevice.AddAccount("anna", "changed-elsewhere", "no.qualeria.account");
            var screen = TestDevice.Tap("Send mail");
            Assert.Contains("Du skal logge ind igen for at fortsætte.", screen);
            Assert.DoesNotContain("novalidcreds", screen);
            TestDevice.Tap("Ok");
            Assert.Contains(TestDevice.Output, l => l.StartsWith("started in another app: Intent { act=android.accounts.AccountAuthenticator"));
            Assert.Empty(Outbox());
        }

        [Fact]
        public void EachSurveyKeepsItsOwnEmailDraft()
        {
            SendPageOfNewSurvey();
            TestDevice.Type("Emne", "Nytt tak");
            TestDevice.Back();
            TestDevice.Tap("Add new");
            Assert.Contains("Entry \"Emne\": Oversending tilbud", TestDevice.Tap("Send"));
            TestDevice.Back();

            var drafts = Db.Load<SendEmailDb>();
            Assert.Equal(2, drafts.Select(d => d.SurveyId).Distinct().Count());
            Assert.Contains(drafts, d => d.Subject == "Nytt tak" && d.SendTo == "post@nordbygg.example");
        }

        [Fact]
        public void TheSendPageOpensWhenNoUserProfileIsStored()
        {
            TestDevice.Start(backend: true, user: "anna", password: "anna-pass", deepLink: true);
            TestDevice.Tap("Allow");
            TestDevice.Tap("Add new");
            AutoFac.Resolve<IApplicationPreferenceService>().WriteToSharedPreferences(ApplicationPreferencesKeys.USERINFO_KEY, "");
            var screen = TestDevice.Tap("Send");
            Assert.Contains("Entry \"Emne\": Oversending tilbud", screen);
        }

        [Fact]
        public void TheUserDataPageShowsTheSignedInUserAndCompany()
        {
            TestDevice.Start(backend: true, user: "anna", password: "anna-pass", deepLink: true);
            TestDevice.Tap("Allow");
            AndroidDevice.WaitUntil(() => Db.Load<Company.Company>().Any());
            var screen = TestDevice.Tap("User data");
            Assert.Contains("page: UserDataView \"User data\"", screen);
            foreach (var text in new[] { "Anna Berg", "anna@fjordbygg.example", "Fjordbygg AS", "912345678", "Strandkaien 4, 5013 Bergen" })
                Assert.Contains("Label \"" + text + "\"", screen);
        }
    }
}
