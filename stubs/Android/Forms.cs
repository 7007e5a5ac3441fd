// Stand-in for Xamarin.Forms.Platform.Android: Forms.Init / Forms.Context, FormsAppCompatActivity.LoadApplication, native
// embedding (Page.CreateSupportFragment)
// and the platform services Xamarin.Forms needs (main-thread calls on the device's UI thread, timers, named sizes,
// opening URIs), with DisplayAlert and DisplayActionSheet shown as the device's alert dialogs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        static readonly object AlertSubscriber = new object();

        public static global::Android.Content.Context Context { get; private set; }
        public static bool IsInitialized { get; private set; }

        public static void Init(global::Android.Content.Context activity, global::Android.OS.Bundle bundle)
        {
            Context = activity;
            Device.PlatformServices = new AndroidPlatformServices();
            Device.Info = new AndroidDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            MessagingCenter.Unsubscribe<Page, AlertArguments>(AlertSubscriber, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(AlertSubscriber, Page.ActionSheetSignalName);
            MessagingCenter.Subscribe<Page, AlertArguments>(AlertSubscriber, Page.AlertSignalName, (page, args) => OnUiThread(() => ShowAlert(args)));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(AlertSubscriber, Page.ActionSheetSignalName, (page, args) => OnUiThread(() => ShowActionSheet(args)));
            IsInitialized = true;
        }

        internal static void Reset()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(AlertSubscriber, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(AlertSubscriber, Page.ActionSheetSignalName);
            Context = null;
            IsInitialized = false;
            Application.ClearCurrent();
        }

        static void OnUiThread(Action action)
        {
            if (Device.IsInvokeRequired) Device.BeginInvokeOnMainThread(action);
            else action();
        }

        static void ShowAlert(AlertArguments args)
        {
            var builder = new global::Android.App.AlertDialog.Builder(Context).SetTitle(args.Title).SetMessage(args.Message);
            if (args.Accept != null) builder.SetPositiveButton(args.Accept, (s, e) => args.SetResult(true));
            builder.SetNegativeButton(args.Cancel, (s, e) => args.SetResult(false));
            var dialog = builder.Create();
            dialog.OnCanceled = () => args.SetResult(false);
            dialog.Show();
        }

        static void ShowActionSheet(ActionSheetArguments args)
        {
            var buttons = args.Buttons?.ToArray() ?? new string[0];
            var builder = new global::Android.App.AlertDialog.Builder(Context).SetTitle(args.Title)
                .SetItems(buttons, (s, e) => args.SetResult(buttons[e.Which]));
            if (args.Cancel != null) builder.SetPositiveButton(args.Cancel, (s, e) => args.SetResult(args.Cancel));
            if (args.Destruction != null) builder.SetNegativeButton(args.Destruction, (s, e) => args.SetResult(args.Destruction));
            var dialog = builder.Create();
            dialog.OnCanceled = () => args.SetResult(args.Cancel);
            dialog.Show();
        }
    }

    sealed class AndroidPlatformServices : IPlatformServices
    {
        static readonly HttpClient Http = new HttpClient();

        public bool IsInvokeRequired => global::Android.OS.Looper.MainLooper?.IsCurrentThread != true;
        public string RuntimePlatform => Device.Android;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public void BeginInvokeOnMainThread(Action action) => global::Android.OS.Looper.MainLooper.Post(action);
        public Ticker CreateTicker() => new UiTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) => string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        public Color GetNamedColor(string name) => Color.Default;
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Http.GetStreamAsync(uri, cancellationToken);
        public IIsolatedStorageFile GetUserStoreForApplication() => new IsolatedStorage(global::Android.App.AndroidDevice.Folder(Path.Combine("files", ".isolated")));
        public void QuitApplication() => global::Android.Util.Log.Warn("Xamarin.Forms", "Quit is not supported on Android");
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();

        /// <summary>Android's text sizes (sp) for the named sizes.</summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                default: return 14;
            }
        }

        /// <summary>As on Android: an ActionView intent, which an activity of the app or another app of the device takes.</summary>
        public void OpenUriAction(Uri uri)
        {
            var intent = new global::Android.Content.Intent(global::Android.Content.Intent.ActionView, global::Android.Net.Uri.Parse(uri.ToString()));
            intent.AddFlags(global::Android.Content.ActivityFlags.NewTask);
            (Forms.Context ?? global::Android.App.Application.Context).StartActivity(intent);
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ =>
            {
                if (global::Android.OS.Looper.MainLooper?.Post(() => { if (!callback()) timer.Dispose(); }) != true) timer.Dispose();
            }, null, interval, interval);
        }

        sealed class UiTicker : Ticker
        {
            Timer _timer;
            protected override void EnableTimer() => _timer = new Timer(_ => global::Android.OS.Looper.MainLooper?.Post(() => SendSignals(-1)), null, 16, 16);
            protected override void DisableTimer() { _timer?.Dispose(); _timer = null; }
        }
    }

    sealed class AndroidDeviceInfo : DeviceInfo
    {
        static global::Android.Util.DisplayMetrics M => global::Android.App.AndroidDevice.Metrics();
        public override Size PixelScreenSize => new Size(M.WidthPixels, M.HeightPixels);
        public override Size ScaledScreenSize => new Size(M.WidthPixels / M.Density, M.HeightPixels / M.Density);
        public override double ScalingFactor => M.Density;
    }

    sealed class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>The app's isolated storage, a folder in the device folder.</summary>
    sealed class IsolatedStorage : IIsolatedStorageFile
    {
        readonly string _root;
        public IsolatedStorage(string root) { _root = root; }
        string P(string path) => Path.Combine(_root, path);
        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(P(path)));
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(P(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(P(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(P(path))));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(new FileStream(P(path), mode, access));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(P(path), mode, access, share));
    }
}

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>Keeps the loaded Forms app and sends it start, sleep, resume and the back button.</summary>
    public class FormsAppCompatActivity : global::Android.Support.V7.App.AppCompatActivity
    {
        Application _application;
        bool _started, _paused;

        /// <summary>
        /// Keeps the app. There is no renderer here: its pages are only marked as shown (platform enabled), so that
        /// what waits for the platform (DisplayAlert, DisplayActionSheet...) runs.
        /// </summary>
        protected void LoadApplication(Application application)
        {
            _application = application ?? throw new ArgumentNullException(nameof(application));
            Application.SetCurrentApplication(application);
            Enable(application.MainPage);
            application.DescendantAdded += (s, e) => Enable(e.Element);
            application.ModalPushed += (s, e) =>
            {
                Enable(e.Modal);
                e.Modal.DescendantAdded += (m, d) => Enable(d.Element);
            };
        }

        internal static void Enable(Element element)
        {
            if (element == null) return;
            if (element is VisualElement visual) visual.IsPlatformEnabled = true;
            foreach (var child in ((IElementController)element).LogicalChildren) Enable(child);
        }

        protected internal override void OnStart()
        {
            base.OnStart();
            if (_started) return;
            _started = true;
            _application?.SendStart();
        }

        protected internal override void OnPause()
        {
            base.OnPause();
            _paused = true;
            _application?.SendSleep();
        }

        protected internal override void OnResume()
        {
            base.OnResume();
            if (!_paused) return;
            _paused = false;
            _application?.SendResume();
        }

        public override void OnBackPressed()
        {
            var navigation = _application?.MainPage?.Navigation;
            if (navigation != null && navigation.ModalStack.Count > 0)
            {
                if (!navigation.ModalStack[navigation.ModalStack.Count - 1].SendBackButtonPressed()) navigation.PopModalAsync();
                return;
            }
            if (_application?.MainPage?.SendBackButtonPressed() == true) return;
            base.OnBackPressed();
        }
    }

    public static class PageExtensions
    {
        /// <summary>Native embedding: a support fragment that shows the page in an activity's view.</summary>
        public static global::Android.Support.V4.App.Fragment CreateSupportFragment(this Page page, global::Android.Content.Context context)
            => new FormsPageFragment(page);
    }

    /// <summary>
    /// An embedded Forms page. As with LoadApplication there is no renderer: the page and what is added to it are
    /// marked platform enabled. While the fragment is resumed, the pages on screen (the page, a flyout page's flyout
    /// and detail, a navigation page's current page) get Appearing, and Disappearing when they leave the screen; the
    /// page's app gets its start when the fragment first starts.
    /// </summary>
    public class FormsPageFragment : global::Android.Support.V4.App.Fragment
    {
        List<Page> _shown = new List<Page>();
        bool _started, _resumed, _updatePosted;

        internal FormsPageFragment(Page page)
        {
            Page = page ?? throw new ArgumentNullException(nameof(page));
            FormsAppCompatActivity.Enable(page);
            page.DescendantAdded += (s, e) =>
            {
                FormsAppCompatActivity.Enable(e.Element);
                PostUpdate();
            };
            page.DescendantRemoved += (s, e) => PostUpdate();
        }

        public Page Page { get; }

        public override global::Android.Views.View OnCreateView(global::Android.Views.LayoutInflater inflater, global::Android.Views.ViewGroup container, global::Android.OS.Bundle savedInstanceState)
            => new global::Android.Widget.FrameLayout(Activity);

        public override void OnStart()
        {
            base.OnStart();
            if (_started) return;
            _started = true;
            (Page.RealParent as Application)?.SendStart();
        }

        public override void OnResume()
        {
            base.OnResume();
            _resumed = true;
            UpdateShown();
        }

        public override void OnPause()
        {
            _resumed = false;
            UpdateShown();
            base.OnPause();
        }

        /// <summary>Pages change after the call that adds or removes them (a pushed page becomes current next), so the update comes once that is done.</summary>
        void PostUpdate()
        {
            if (_updatePosted) return;
            _updatePosted = true;
            global::Android.OS.Looper.MainLooper.Post(() =>
            {
                _updatePosted = false;
                UpdateShown();
            });
        }

        void UpdateShown()
        {
            var shown = _resumed ? OnScreen(Page).ToList() : new List<Page>();
            foreach (var gone in _shown.Except(shown).Reverse()) gone.SendDisappearing();
            foreach (var come in shown.Except(_shown)) come.SendAppearing();
            _shown = shown;
        }

        static IEnumerable<Page> OnScreen(Page page)
        {
            yield return page;
            var children = page is FlyoutPage flyout ? new[] { flyout.Flyout, flyout.Detail }
                : page is IPageContainer<Page> container ? new[] { container.CurrentPage } : new Page[0];
            foreach (var child in children.Where(c => c != null))
                foreach (var shown in OnScreen(child)) yield return shown;
        }
    }
}
