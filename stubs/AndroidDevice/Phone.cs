// The phone the device program plays: it starts the app as a phone does (a new app process: its [Application] class,
// OnCreate, then the launcher activity or the deep link), with the phone's camera, gallery, permission prompt, maps
// app and account authenticator, and acts as its user on the screen it shows (tap, type, draw, back). The console
// program and the tests use it alike.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Plugin.ExternalMaps;
using Plugin.Media;
using Plugin.Permissions;
using Xamarin.Forms;
using Application = Android.App.Application;

namespace DeviceProgram
{
    public static class Phone
    {
        static Authenticator _authenticator;

        static Phone()
        {
            AndroidDevice.Output += line =>
            {
                Say(line);
                if (line.StartsWith("started in another app") && AndroidDevice.OtherAppIntents.LastOrDefault() is Intent intent)
                    new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(() => _authenticator?.Answer(intent));
            };
        }

        /// <summary>What the phone shows as it comes: notifications, dialogs, snackbars, apps opened, photos taken, crashes.</summary>
        public static event Action<string> Output;

        internal static void Say(string line) => Output?.Invoke(line);

        /// <summary>Starts the app on the phone and waits until it is idle.</summary>
        public static Application Start(PhoneStart start)
        {
            if (start.Home != null) AndroidDevice.Home = start.Home;
            if (start.Reset && Directory.Exists(AndroidDevice.Home)) Directory.Delete(AndroidDevice.Home, true);
            NewProcess();
            System.Net.Http.HttpClient.DefaultProxy = new LoopbackForwards(start.Reverse);
            _authenticator = new Authenticator(start.Identity, start.AccountName, start.AccountPassword);
            AndroidDevice.Authenticator = _authenticator.Token;
            if (start.AccountName != null && start.AccountOnDevice) AndroidDevice.AddAccount(start.AccountName, start.AccountPassword, Authenticator.AccountType);
            foreach (var permission in start.Granted) AndroidDevice.GrantPermission(permission);
            CrossMedia.Current = new Camera();
            CrossPermissions.Current = new PermissionPrompt();
            CrossExternalMaps.Current = new MapsApp();
            Intent deepLink = null;
            if (start.DeepLinkUser != null)
            {
                var scheme = new Android.Content.Res.Resources().GetString(FenbeRio.Droid.Resource.String.app_data_scheme);
                deepLink = new Intent(Intent.ActionView, Android.Net.Uri.Parse(scheme + "://startup")).AddCategory(Intent.CategoryDefault)
                    .PutExtra(Qualeria.DroidCommon.CommonBundleKeys.USERNAME, start.DeepLinkUser);
            }
            return AndroidDevice.Launch(typeof(FenbeRio.Droid.MainApplication).Assembly, deepLink);
        }

        /// <summary>
        /// A new app process: the app's static container and Forms' message subscriptions and dependency instances
        /// start empty, as they do when the phone starts the app.
        /// </summary>
        static void NewProcess()
        {
            foreach (var name in new[] { "_builder", "_container" })
                typeof(Qualeria.MobileBackend.AutoFac).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(MessagingCenter).GetMethod("ClearSubscribers", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            ((IDictionary)typeof(DependencyService).GetField("DependencyImplementations", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        }

        /// <summary>The screen: the top activity and its views (AndroidDevice.Screen), then the Forms page it shows.</summary>
        public static string Screen()
        {
            var forms = AndroidDevice.RunOnUiThread(FormsScreen.Text);
            return AndroidDevice.Screen() + (forms == null ? "" : "Forms: " + forms);
        }

        /// <summary>
        /// Taps, while a dialog shows, in the dialog; else the Forms element that shows the text (the n-th such, 1 first),
        /// else the Android view or menu item with the text or id name. Waits until the app is idle.
        /// </summary>
        public static void Tap(string textOrId, int n = 1)
        {
            if (AndroidDevice.Dialogs.Count == 0 && AndroidDevice.RunOnUiThread(() => FormsScreen.Tap(textOrId, n))) AndroidDevice.WaitForIdle();
            else AndroidDevice.Tap(textOrId);
        }

        /// <summary>Types into the field named by its placeholder, title or label (a Forms field, else an Android one). Waits until idle.</summary>
        public static void Type(string field, string text)
        {
            if (!TryType(field, text)) throw new InvalidOperationException("No field '" + field + "' to type into on the screen");
        }

        static bool TryType(string field, string text)
        {
            if (AndroidDevice.Dialogs.Count == 0 && AndroidDevice.RunOnUiThread(() => FormsScreen.Type(field, text)))
            {
                AndroidDevice.WaitForIdle();
                return true;
            }
            try { AndroidDevice.Type(field, text); return true; }
            catch (InvalidOperationException e) when (e.Message.StartsWith("No field")) { return false; }
        }

        public static void Back() => AndroidDevice.PressBack();

        /// <summary>Draws one stroke with a finger through the points (x,y on the shown page's picture). Waits until idle.</summary>
        public static void Draw(params Point[] points)
        {
            if (!AndroidDevice.RunOnUiThread(() => FormsScreen.Draw(points))) throw new InvalidOperationException("Nothing to draw on on the screen");
            AndroidDevice.WaitForIdle();
        }

        /// <summary>
        /// One command line: tap &lt;text or id&gt; [#n], type &lt;field&gt; &lt;text&gt;, draw &lt;x,y&gt;..., back, network
        /// &lt;wifi|mobile|none&gt; (the device's connection), notification &lt;id&gt; (the user taps it), screen; false for quit.
        /// </summary>
        public static bool Command(string line)
        {
            line = line.Trim();
            var space = line.IndexOf(' ');
            var command = space < 0 ? line : line.Substring(0, space);
            var rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            switch (command)
            {
                case "quit": return false;
                case "back": Back(); break;
                case "screen": case "": break;
                case "tap":
                    var hash = rest.LastIndexOf(" #", StringComparison.Ordinal);
                    if (hash > 0 && int.TryParse(rest.Substring(hash + 2), out var n)) Tap(rest.Substring(0, hash), n);
                    else Tap(rest);
                    break;
                case "draw":
                    Draw(rest.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split(','))
                        .Select(xy => new Point(double.Parse(xy[0], CultureInfo.InvariantCulture), double.Parse(xy[1], CultureInfo.InvariantCulture))).ToArray());
                    break;
                case "type":
                    // The field's name may hold spaces: the longest start of the line that names a field is the field.
                    var words = rest.Split(' ');
                    if (!Enumerable.Range(1, words.Length).Reverse().Any(k => TryType(string.Join(" ", words.Take(k)), string.Join(" ", words.Skip(k)))))
                        throw new InvalidOperationException("No field named at the start of '" + rest + "' on the screen");
                    break;
                case "network":
                    AndroidDevice.SetConnectivity(rest == "none" ? (Android.Net.ConnectivityType?)null : Enum.Parse<Android.Net.ConnectivityType>(rest, true));
                    break;
                case "notification": AndroidDevice.TapNotification(int.Parse(rest)); break;
                default: throw new ArgumentException(PhoneStart.Usage.Substring(PhoneStart.Usage.LastIndexOf("commands:", StringComparison.Ordinal)));
            }
            return true;
        }
    }
}
