/*
 * Wires the app's services into the shared Autofac builder and then seeds the localized UI texts.
 * Startup only adds registrations, most of them singletons mapped from a class to its interface.
 * AddLocalizedTexts reads Container, which builds the container once and caches it, so Startup
 * must run before it and before any other Container access. The public constants serve as text
 * keys for both cultures.
 */
using Autofac;
using Qualeria.MobileBackend.DAL;
using Qualeria.MobileBackend.Serialization;
using Qualeria.MobileBackend.Services;
using Qualeria.MobileBackend.Services.Commands;
using Qualeria.MobileBackend.Services.Identity;
using Qualeria.MobileBackend.SqliteNet;
using Qualeria.MobileBackend.Utils;
using Qualeria.MobileBackend.Utils.Messages;
using Qualeria.MobileBackend.Validation;
using Qualeria.MobileBackend.ViewModels;
using TinyMessenger;

namespace Qualeria.MobileBackend
{
    public class ServiceRegistrator
    {
        /// <summary>
        /// These constants are the text keys used in AddLocalizedTexts, each stored once per
        /// culture.
        /// </summary>
        public const string SyncSucceded = "SyncSucceded";
        public const string SyncFailed = "SyncFailed";
        public const string SendInvalidCommand = "sendInvalidCommand";
        public const string CheckpointIsChecked = "CheckpointIsChecked";
        public const string CheckpointIsNotChecked = "CheckpointIsNotChecked";
        /// <summary>
        /// Nothing is resolved here, so dependencies between services are worked out only when the
        /// container resolves them. This method must still finish before anything reads
        /// AutoFac.Container.
        /// </summary>
        public static void Startup()
        {
            var builder = AutoFac.Builder;
            // SingleInstance makes the container hand out one shared object for this service for
            // the container's whole lifetime.
            builder.RegisterType<CommandSender>().As<ICommandSender>().SingleInstance();
            builder.RegisterType<RepositoryService>().As<IRepositoryService>().SingleInstance();
            builder.RegisterType<LogonService>().As<ILogonServiceInternal>().SingleInstance();
            builder.RegisterType<JsonRestDeserializer>().As<IRestDeserializer>().SingleInstance();
            builder.RegisterType<SettingsService>().As<ISettingsAdminService>().SingleInstance();
            // Forwarding registration: resolving ISettingsService asks the container for
            // ISettingsAdminService, which is the singleton SettingsService. Both interfaces
            // therefore share one instance even though this registration is not marked
            // SingleInstance.
            builder.Register<ISettingsAdminService>(c => c.Resolve<ISettingsAdminService>()).As<ISettingsService>();
            builder.RegisterType<CommandService>().As<ICommandService>().SingleInstance();
            builder.RegisterType<RepositoryCommandQueue>().As<ICommandQueue>().SingleInstance();
            builder.RegisterType<FileUploadService>().As<IFileUploadService>().SingleInstance();
            builder.RegisterType<MessageBox>().As<IMessageBox>().SingleInstance();
            builder.RegisterType<CommandValidationService>().As<ICommandValidationService>().SingleInstance();
            builder.RegisterType<OauthIdentityClient>().As<IIdentityClient>().SingleInstance();
            builder.RegisterType<OnlineService>().As<IOnlineService>().SingleInstance();
            // Same forwarding as for ISettingsService, so IOnlineSettingService also returns the
            // single SettingsService object.
            builder.Register<ISettingsAdminService>(c => c.Resolve<ISettingsAdminService>()).As<IOnlineSettingService>();
            builder.RegisterType<LocalizedTextService>().As<ILocalizedTextService>().SingleInstance();
            builder.RegisterType<FilesManagerService>().As<IFilesManagerService>().SingleInstance();
            builder.RegisterType<GoOnlineService>().As<IGoOnlineService>().SingleInstance();
            // There is no SingleInstance here, so each resolve of ILogonViewModel creates a new
            // LogonViewModel.
            builder.RegisterType<LogonViewModel>().As<ILogonViewModel>();
            builder.RegisterType<QueryService>().As<IQueryService>().SingleInstance();
            builder.RegisterType<SerializedRestCommandFactory>().As<ISerializedRestCommandFactory>().SingleInstance();
            builder.RegisterType<SyncCommandSender>().As<ISyncCommandSender>().SingleInstance();
            builder.RegisterType<SyncQueryService>().As<ISyncQueryService>().SingleInstance();
            builder.RegisterType<SQLiteFactory>().As<ISQLiteFactory>().SingleInstance();
            // RestClient, and UrlBuilder below, are per-dependency, so every consumer gets its own
            // instance.
            builder.RegisterType<RestClient>().As<IRestClient>();
            // This is a second IIdentityClient registration. Autofac uses the last registration of
            // a service as its default, so resolving IIdentityClient yields a new
            // OauthIdentityClient each time rather than the singleton above.
            builder.RegisterType<OauthIdentityClient>().As<IIdentityClient>();
            builder.RegisterType<TinyMessengerHub>().As<ITinyMessengerHub>().SingleInstance();
            builder.RegisterType<ReadModelPersistenceService>().As<IReadModelPersistenceService>().SingleInstance();
            builder.RegisterType<BsonSerializer>().As<IReadModelSerializer>().SingleInstance();
            builder.RegisterType<PictureMetadataPersistenceService>().As<IPictureMetadataPersistenceService>().SingleInstance();
            builder.RegisterType<DummyInsightWrapper>().As<IInsightWrapper>().SingleInstance();
            builder.RegisterType<MainMenuViewModel>().As<IMainMenuViewModel>().SingleInstance();
            builder.RegisterType<UrlBuilder>().As<IUrlBuilder>();
            builder.RegisterType<BackGroundServiceRunner>().As<IBackgroundService>().SingleInstance();
            builder.RegisterType<LogService>().As<ILogService>().SingleInstance();
        }

        /// <summary>
        /// Reading AutoFac.Container builds the container if it has not been built yet, which fixes
        /// the registration set, so Startup must run first.
        /// </summary>
        public static void AddLocalizedTexts()
        {
            var localizationService = AutoFac.Container.Resolve<ILocalizedTextService>();

            // Each call stores one text under a key and a culture name; the same keys repeat below
            // for nb-NO.
            localizationService.AddLocalizedText(SyncSucceded, "en-GB", "Sync completed");
            localizationService.AddLocalizedText(SyncFailed, "en-GB", "Sync failed");
            localizationService.AddLocalizedText(SendInvalidCommand, "en-GB", "Invalid operation");
            localizationService.AddLocalizedText(CheckpointIsChecked, "en-GB", "Finished");
            localizationService.AddLocalizedText(CheckpointIsNotChecked, "en-GB", "Not finished");

            // These keys are string literals rather than constants, and the upload texts contain a
            // {0} composite-format placeholder.
            localizationService.AddLocalizedText("FileUploadSucceeded", "en-GB", "Upload of file {0} succeeded.");
            localizationService.AddLocalizedText("FileUploading", "en-GB", "Uploading file {0}.");
            localizationService.AddLocalizedText("FileUploadSucceededTitle", "en-GB", "Upload succeeded");
            localizationService.AddLocalizedText("FileUploadingTitle", "en-GB", "Uploading file");
            // This generic overload is keyed by an exception type instead of a string, giving one
            // text per exception class.
            localizationService.AddLocalizedText<UploadFileException>("en-GB", "File upload failed");
            localizationService.AddLocalizedText<SendCommandNetworkException>("en-GB", "Sending of command failed");

            localizationService.AddLocalizedText(SyncSucceded, "nb-NO", "Synkronisering var vellykket");
            localizationService.AddLocalizedText(SyncFailed, "nb-NO", "Synkronisering feilet");
            localizationService.AddLocalizedText(SendInvalidCommand, "nb-NO", "Ugyldig handling");
            localizationService.AddLocalizedText(CheckpointIsChecked, "nb-NO", "Ferdig");
            localizationService.AddLocalizedText(CheckpointIsNotChecked, "nb-NO", "Ikke ferdig");

            localizationService.AddLocalizedText("FileUploadSucceeded", "nb-NO", "Opplasting av {0} var vellykket.");
            localizationService.AddLocalizedText("FileUploading", "nb-NO", "Laster opp fil {0}.");
            localizationService.AddLocalizedText("FileUploadSucceededTitle", "nb-NO", "Opplasting vellykket");
            localizationService.AddLocalizedText("FileUploadingTitle", "nb-NO", "Laster opp fil");
            localizationService.AddLocalizedText<UploadFileException>("nb-NO", "Filopplastning feilet");
            localizationService.AddLocalizedText<SendCommandNetworkException>("nb-NO", "Sending av kommando feilet");
        }
    }
}
