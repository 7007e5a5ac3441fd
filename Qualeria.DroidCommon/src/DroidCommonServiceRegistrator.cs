using Autofac;
using Qualeria.DroidCommon.Services;
using Qualeria.DroidCommon.Utils;
using Qualeria.DroidCommon.ViewPersister;
using Qualeria.MobileBackend;
using Qualeria.MobileBackend.DAL;
using Qualeria.MobileBackend.Services;
using Qualeria.MobileBackend.Services.Identity;
using Qualeria.MobileBackend.Utils.Messages;
using Qualeria.MobileBackend.Validation;

namespace Qualeria.DroidCommon
{
    /// <summary>
    /// Registers the Android side of the backend's host contracts. Like ServiceRegistrator.Startup it only adds to
    /// AutoFac.Builder, so it runs before anything reads AutoFac.Container. The app registers the rest: Context,
    /// IResourceService, IConstants and IDroidLogonService.
    /// </summary>
    public class DroidCommonServiceRegistrator
    {
        public static void StartUp()
        {
            var builder = AutoFac.Builder;
            builder.RegisterType<ConnectivityChangeReceiver>().As<IConnectivityService>().SingleInstance();
            builder.RegisterType<ApplicationPreferenceService>().As<IApplicationPreferenceService>().SingleInstance();
            builder.RegisterType<LogOnCredentialsService>().As<ILogOnCredentialsService>().As<ILastLoggedOnUser>().SingleInstance();
            builder.RegisterType<PathHelper>().As<IPathHelper>().SingleInstance();
            builder.RegisterType<FileSystemService>().As<IFileSystemService>().SingleInstance();
            builder.RegisterType<CultureService>().As<ICultureService>().SingleInstance();
            builder.RegisterType<NotificationService>().As<INotificationService>().SingleInstance();
            builder.RegisterType<AppVersionProvider>().As<IAppVersionProvider>().SingleInstance();
            builder.RegisterType<LoginFlowFactory>().As<ILoginFlowFactory>().SingleInstance();
            // The backend's services log on and out through the app's IDroidLogonService.
            builder.Register<IDroidLogonService>(c => c.Resolve<IDroidLogonService>()).As<ILogonService>();
            builder.RegisterType<BundlePersister>().As<IBundlePersister>().SingleInstance();
            builder.RegisterType<UiAwareAsyncTaskRunner>().As<IUiAwareAsyncTaskRunner>().SingleInstance();
        }

        /// <summary>
        /// The texts this library looks up. Like ServiceRegistrator.AddLocalizedTexts it resolves from the container,
        /// so the app calls it once its registrations are done.
        /// </summary>
        public static void AddLocalizedTexts()
        {
            var localizationService = AutoFac.Container.Resolve<ILocalizedTextService>();

            localizationService.AddLocalizedText("versiondialog_title", "en-GB", "Date and time");
            localizationService.AddLocalizedText("logon_invalid_timestamp", "en-GB", "The clock of this device is wrong, so you cannot log on. Set the right date and time.");
            localizationService.AddLocalizedText("invalidTimestamp_settings", "en-GB", "Settings");
            localizationService.AddLocalizedText("invalidTimestamp_close", "en-GB", "Close");
            localizationService.AddLocalizedText("notification_single_error_title", "en-GB", "Error");
            localizationService.AddLocalizedText("notification_title", "en-GB", "New messages");
            // Format strings: {0} is the number of messages.
            localizationService.AddLocalizedText("notification_content", "en-GB", "{0} new messages");
            localizationService.AddLocalizedText("notification_big_title", "en-GB", "Messages");
            localizationService.AddLocalizedText("notification_error_title", "en-GB", "Errors");
            localizationService.AddLocalizedText("notification_error_content", "en-GB", "{0} errors");

            localizationService.AddLocalizedText("versiondialog_title", "nb-NO", "Dato og tid");
            localizationService.AddLocalizedText("logon_invalid_timestamp", "nb-NO", "Klokken på enheten går feil, så du kan ikke logge på. Still inn riktig dato og tid.");
            localizationService.AddLocalizedText("invalidTimestamp_settings", "nb-NO", "Innstillinger");
            localizationService.AddLocalizedText("invalidTimestamp_close", "nb-NO", "Lukk");
            localizationService.AddLocalizedText("notification_single_error_title", "nb-NO", "Feil");
            localizationService.AddLocalizedText("notification_title", "nb-NO", "Nye meldinger");
            localizationService.AddLocalizedText("notification_content", "nb-NO", "{0} nye meldinger");
            localizationService.AddLocalizedText("notification_big_title", "nb-NO", "Meldinger");
            localizationService.AddLocalizedText("notification_error_title", "nb-NO", "Feil");
            localizationService.AddLocalizedText("notification_error_content", "nb-NO", "{0} feil");
        }
    }
}
