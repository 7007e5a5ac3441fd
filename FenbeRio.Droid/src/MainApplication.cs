/*
 * Prepares the Android process before any activity runs. It registers platform services in the
 * Autofac builder, runs the shared Autofac and AutoMapper setup, subscribes to session messages,
 * and starts the background service. Every registration comes before
 * AutofacConfiguration.Configure, and every resolve from AutoFac.Container comes after it.
 * Unhandled managed exceptions are logged as critical through IInsightWrapper. As its own
 * lifecycle listener, the class keeps the cross-platform current-activity pointer on the latest
 * activity that was created, started or resumed.
 */
using System;

using Android.App;
using Android.Runtime;
using TinyMessenger;
using Autofac;
using Qualeria.MobileBackend;
using Qualeria.MobileBackend.Services;
using FenbeRio.DbMigrations;
using FenbeRio.Droid.Services;
using Qualeria.DroidCommon;
using FenbeRio.Helpers;
using Plugin.Iconize;
using Plugin.Iconize.Fonts;
using Qualeria.DroidCommon.Services;
using Qualeria.MobileBackend.Utils;
using FenbeRio.DataModel;
using FenbeRio.Droid.Services.Keyboard;
using FenbeRio.Services;


namespace FenbeRio.Droid
{
	[Application]
    public class MainApplication : Application, Application.IActivityLifecycleCallbacks
    {
        /// <summary>
        /// Holds the error service once the first unhandled exception has resolved it, so later
        /// exceptions reuse it.
        /// </summary>
        private IInsightWrapper _raygunService;

        /// <summary>
        /// Xamarin.Android needs this handle constructor to create the Application subclass from
        /// the Java side.
        /// </summary>
        public MainApplication(IntPtr handle, JniHandleOwnership transer) : base(handle, transer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();
            // Passing itself makes the OnActivity methods below receive callbacks for every
            // activity in the process.
            RegisterActivityLifecycleCallbacks(this);
            AndroidEnvironment.UnhandledExceptionRaiser += AndroidEnvironment_UnhandledExceptionRaiser;
            ServiceRegistrator.Startup();
            DroidCommonServiceRegistrator.StartUp();

            AutoFac.Builder.RegisterType<PathHelperExtended>().As<IPathHelperExtended>();
            AutoFac.Builder.Register(c => ApplicationContext).As<Android.Content.Context>();
            // SingleInstance means the exception handler and the rest of the app share one
            // error-gathering instance.
            AutoFac.Builder.RegisterType<ErrorGatheringService>().As<IInsightWrapper>().SingleInstance();
            AutoFac.Builder.RegisterType<ResourceService>().As<IResourceService>().SingleInstance();
            AutoFac.Builder.RegisterType<DownloaderDummyService>().As<IDownloaderService>().SingleInstance();
            AutoFac.Builder.RegisterType<SoftwareKeyboardService>().As<ISoftwareKeyboardService>().SingleInstance();
            AutoFac.Builder.RegisterType<OrientationHandler>().As<IOrientationHandler>().SingleInstance();
            // Because this is registered only as its own type, IDroidLogonService resolves to the
            // wrapped variant on the next line.
            AutoFac.Builder.RegisterType<DroidLogonService>().AsSelf();
            AutoFac.Builder.RegisterType<WrappedDroidLogonService>().As<IDroidLogonService>().SingleInstance();
            // The test-or-production choice is made once, on first resolve: a test version gets
            // TestConstants and any other version gets Constants.
            AutoFac.Builder.Register(c => new AppVersionProvider(ApplicationContext).IsTestVersion() ? (IConstants) new TestConstants() : new Constants()).As<IConstants>().SingleInstance();
            AutofacConfiguration.Configure();
            AutomapperConfiguration.Configure();

            ServiceRegistrator.AddLocalizedTexts();
            DroidCommonServiceRegistrator.AddLocalizedTexts();
            // A logout, or a sign-in the backend no longer accepts, opens the log-in screen.
            Action openLoggedOut = () =>
            {
                var intent = new Android.Content.Intent(this, typeof(Qualeria.DroidCommon.Views.LoggedOutActivity));
                // NewTask lets the application context start an activity, and ClearTask empties
                // the back stack so Back cannot return to signed-in screens.
                intent.SetFlags(Android.Content.ActivityFlags.NewTask | Android.Content.ActivityFlags.ClearTask);
                StartActivity(intent);
            };
            // Both subscriptions ignore the message content and react to the message type alone.
            AutoFac.Container.Resolve<ITinyMessengerHub>().Subscribe<LogoutMessage>(result => openLoggedOut());
            AutoFac.Container.Resolve<ITinyMessengerHub>().Subscribe<ReLogonNeededMessage>(result => openLoggedOut());

            Iconize.With(new FontAwesomeModule());
            // The background sync runs while the app's process lives: its timers upload and
            // download at the settings' interval.
            StartService(new Android.Content.Intent(this, typeof(BackgroundService)));
        }

        private void AndroidEnvironment_UnhandledExceptionRaiser(object sender, RaiseThrowableEventArgs e)
        {
            // The lookup waits until an exception actually occurs.
            if (_raygunService == null)
            {
                _raygunService = AutoFac.Container.Resolve<IInsightWrapper>();
            }
            _raygunService.Log(Severity.Critical, e.Exception);
        }

        public override void OnTerminate()
        {
            base.OnTerminate();
            // Undoes the registration made in OnCreate.
            UnregisterActivityLifecycleCallbacks(this);
        }

        public void OnActivityCreated(Activity activity, Android.OS.Bundle savedInstanceState)
        {
			// Created, started and resumed all set the pointer. The empty pause, stop and destroy
			// handlers leave it unchanged, so it keeps the last activity that reached one of those
			// three states.
			Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = activity;
        }

        public void OnActivityDestroyed(Activity activity)
        {
        }

        public void OnActivityPaused(Activity activity)
        {
        }

        public void OnActivityResumed(Activity activity)
        {
			Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = activity;
        }

        public void OnActivitySaveInstanceState(Activity activity, Android.OS.Bundle outState)
        {
        }

        public void OnActivityStarted(Activity activity)
        {
			Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = activity;
        }

        public void OnActivityStopped(Activity activity)
        {
        }
    }
}
