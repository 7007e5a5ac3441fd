using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Qualeria.Domain.Commands;
using Qualeria.Domain.Validation;
using Qualeria.MobileBackend.DAL;
using Qualeria.MobileBackend.Services;
using Qualeria.MobileBackend.Services.Commands;
using Qualeria.MobileBackend.Utils;
using Qualeria.MobileBackend.Utils.Messages;
using Qualeria.MobileBackend.Validation;
using TinyMessenger;
using Xunit;

namespace Qualeria.MobileBackend.Tests
{
    public class OfflineJobsTests
    {
        [Fact]
        public void RepositoryStoresUpdatesAndDeletesRowsInSqlite()
        {
            TestHost.Start();
            var repository = AutoFac.Resolve<IRepositoryService>();

            repository.AddOrUpdate(new CommandData { SerializedCommand = "a" });
            var first = repository.Get<CommandData>(x => x.SerializedCommand == "a");
            first.SerializedCommand = "b";
            repository.AddOrUpdate(first);
            repository.AddNew(new CommandData { SerializedCommand = "c" });
            Assert.Equal(new[] { "b", "c" }, repository.Load<CommandData>().OrderBy(x => x.Id).Select(x => x.SerializedCommand));

            repository.Delete<CommandData>(first.Id);
            Assert.Equal("c", repository.Load<CommandData>(x => x.Id > 0).Single().SerializedCommand);

            AutoFac.Resolve<ILogService>().Logg("written");
            Assert.Equal("written", repository.Load<LogData>().Single().Message);
        }

        [Fact]
        public void AUserSwitchWaitsForTheWriteInFlightWhichStaysInTheOldDatabase()
        {
            TestHost.Start();
            var paths = (FolderPaths)AutoFac.Resolve<IPathHelper>();
            var repository = AutoFac.Resolve<IRepositoryService>();
            var first = paths.MainFolder;
            using (var writing = new System.Threading.ManualResetEventSlim())
            using (var switched = new System.Threading.ManualResetEventSlim())
            {
                IEnumerable<object> Rows()
                {
                    yield return new CommandData { Id = 1 };
                    writing.Set();
                    switched.Wait(500);
                    yield return new CommandData { Id = 2 };
                }
                var write = System.Threading.Tasks.Task.Run(() => repository.AddOrUpdate(Rows()));
                writing.Wait();
                paths.MainFolder = first + "-other";
                repository.Initialize();
                switched.Set();
                write.Wait();
            }
            Assert.Empty(repository.Load<CommandData>());
            paths.MainFolder = first;
            Assert.Equal(2, repository.Load<CommandData>().Count);
        }

        [Fact]
        public void SettingsAreSavedAndReadBackWithFirstRunDefaults()
        {
            TestHost.Start();
            var settings = AutoFac.Resolve<ISettingsAdminService>();
            Assert.Equal(60, settings.DownloadInterval);
            var changed = 0;
            settings.SettingsChanged += (s, e) => changed++;

            settings.DownloadInterval = 5;
            settings.RunInBackground = true;
            settings.SaveSettings();
            settings.DownloadInterval = 7;
            settings.ReloadSettings();

            Assert.Equal(1, changed);
            Assert.Same(settings, AutoFac.Resolve<ISettingsService>());
            Assert.Equal(5, AutoFac.Resolve<ISettingsService>().DownloadInterval);
            Assert.True(AutoFac.Resolve<IOnlineSettingService>().UserSetOnlineStatus);
        }

        [Fact]
        public void LocalizedTextsFollowTheLanguageAndFallBack()
        {
            TestHost.Start();
            var texts = AutoFac.Resolve<ILocalizedTextService>();
            try
            {
                Assert.Equal("Sync completed", texts.RetriveLocalizedString(ServiceRegistrator.SyncSucceded));
                Assert.Equal("File upload failed", texts.RetriveLocalizedString<UploadFileException>());
                Culture.Language = "nb-NO";
                Assert.Equal("Synkronisering feilet", texts.RetriveLocalizedString(ServiceRegistrator.SyncFailed));
                Assert.Equal("Ingen tekst ble funnet", texts.RetriveLocalizedString("no such key"));
            }
            finally
            {
                Culture.Language = "en-GB";
            }
        }

        [Fact]
        public void MessageBoxCollectsHubMessagesNewestFirstAndNotifies()
        {
            TestHost.Start();
            var box = AutoFac.Resolve<IMessageBox>();
            var hub = AutoFac.Resolve<ITinyMessengerHub>();

            hub.Publish(new NotificationMessage(this, "first", "Title"));
            hub.Publish(new NotificationError(this, "Failed", "second", new System.Exception("boom")));

            Assert.Equal(2, box.Counter);
            Assert.StartsWith("second", box.Messages[0].Message);
            Assert.Equal(MessageType.Error, box.Messages[0].Type);
            Assert.Contains("Title: first", ((Notifications)AutoFac.Resolve<INotificationService>()).Shown);
            box.Clear();
            Assert.Empty(box.Messages);
        }

        [Fact]
        public void HubUnsubscribesFiltersAndDeliversToBaseTypeSubscribers()
        {
            var hub = new TinyMessengerHub();
            var seen = new List<string>();
            var token = hub.Subscribe<NotificationMessageBase>(m => seen.Add(m.Message), m => m.Message != "skip");
            hub.Publish(new NotificationMessage(this, "one"));
            hub.Publish(new NotificationMessage(this, "skip"));
            token.Dispose();
            hub.Publish(new NotificationMessage(this, "two"));
            Assert.Equal(new[] { "one" }, seen);
        }

        [Fact]
        public void CommandsAreValidatedAndSentInTheirWireForm()
        {
            TestHost.Start();
            var validation = AutoFac.Resolve<ICommandValidationService>();
            validation.SetValidators(ValidatorsBootstrapper.GetValidatorsFromAssembly(typeof(OfflineJobsTests).Assembly));

            Assert.True(validation.Validate(new Command()).Success);
            var invalid = validation.Validate(new RenameCommand { Name = "" });
            Assert.Equal("Name", invalid.ValidationResults.Single().MemberNames.Single());
            Assert.True(validation.Validate(new RenameCommand { Name = "x" }).Success);

            var id = System.Guid.NewGuid();
            var wire = JObject.Parse(AutoFac.Resolve<ISerializedRestCommandFactory>().Create(new RenameCommand { Id = id, Name = "x", Kind = Kinds.Second }));
            Assert.Equal("RenameCommand", (string)wire["Type"]);
            Assert.Equal(id, (System.Guid)wire["Data"]["Id"]);
            Assert.Equal(1, (int)wire["Data"]["Kind"]);
        }

        [Fact]
        public void UrlsCarryTheirEscapedParametersAndASortedPersistenceKey()
        {
            TestHost.Start();
            var url = AutoFac.Resolve<IUrlBuilder>().AddUrl("api/query/Things").AddParameter("b", "two words").AddParameter("a", "1").Build();
            Assert.Equal("http://host/base/api/query/Things?b=two%20words&a=1", url.BuildUri(new System.Uri("http://host/base/")).AbsoluteUri);
            Assert.Equal("api/query/Things?a=1&b=two words", url.BuildPersistenceString());
            Assert.Equal("api/x?", AutoFac.Resolve<IUrlBuilder>().AddUrl("api/x").Build().BuildPersistenceString());
            Assert.ThrowsAny<System.Exception>(() => AutoFac.Resolve<IUrlBuilder>().AddUrl(" ").Build());
        }

        [Fact]
        public void ParameterValuesWithQuerySignsReachTheServerWhole()
        {
            TestHost.Start();
            var url = AutoFac.Resolve<IUrlBuilder>().AddUrl("api/x").AddParameter("q", "a&b=c#d+e").Build();
            Assert.Equal("http://host/api/x?q=a%26b%3Dc%23d%2Be", url.BuildUri(new System.Uri("http://host/")).AbsoluteUri);
        }

        [Fact]
        public void AJustExpiredTokenNeedsRenewal()
        {
            Assert.True(new Model.Token { Retrieved = System.DateTime.Now.AddSeconds(-3630), ExpiresIn = 3600 }.NeedsToBeRenewed());
            Assert.False(new Model.Token { Retrieved = System.DateTime.Now, ExpiresIn = 3600 }.NeedsToBeRenewed());
        }

        [Fact]
        public void ACreatedOrNoContentAnswerIsASuccess()
        {
            Assert.Equal("made", new RestClient(null, null, null, new Answer(System.Net.HttpStatusCode.Created)).Post(new System.Uri("http://host/x"), "{}"));
            Assert.Equal("", new RestClient(null, null, null, new Answer(System.Net.HttpStatusCode.NoContent)).Post(new System.Uri("http://host/x"), "{}"));
        }
    }

    public class Answer : System.Net.Http.HttpMessageHandler
    {
        private readonly System.Net.HttpStatusCode _status;
        public Answer(System.Net.HttpStatusCode status) { _status = status; }
        protected override System.Threading.Tasks.Task<System.Net.Http.HttpResponseMessage> SendAsync(System.Net.Http.HttpRequestMessage request, System.Threading.CancellationToken cancellationToken)
            => System.Threading.Tasks.Task.FromResult(new System.Net.Http.HttpResponseMessage(_status) { Content = new System.Net.Http.StringContent(_status == System.Net.HttpStatusCode.NoContent ? "" : "made") });
    }

    public enum Kinds { First, Second }

    public class RenameCommand : Command
    {
        public string Name { get; set; }
        public Kinds Kind { get; set; }
    }

    public class RenameCommandValidator : CommandInputValidator<RenameCommand>
    {
        public override IEnumerable<ValidationResult> ValidateFor(RenameCommand target)
        {
            if (string.IsNullOrEmpty(target.Name))
                yield return new ValidationResult("Name is required", new[] { "Name" });
        }
    }
}
