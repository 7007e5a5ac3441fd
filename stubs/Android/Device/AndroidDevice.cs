// Stand-in for the Android system's side of an app (what the phone does for it): the UI thread, the activity stack
// and lifecycles, dialogs, broadcasts, services, notifications, the device folder and switches. AndroidDevice is
// also the one entry a console device program and in-process tests use to run the app and act as its user.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using Android.Accounts;
using Android.Content;
using Android.Content.Res;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public static class AndroidDevice
    {
        static readonly object Gate = new object();
        static readonly List<Activity> Stack = new List<Activity>();
        static readonly List<Dialog> Shown = new List<Dialog>();
        static readonly List<(Context Context, BroadcastReceiver Receiver, IntentFilter Filter)> Receivers = new List<(Context, BroadcastReceiver, IntentFilter)>();
        static readonly Dictionary<Type, Service> Services = new Dictionary<Type, Service>();
        static readonly Dictionary<int, Notification> NotificationMap = new Dictionary<int, Notification>();
        static readonly Dictionary<Intent, (Activity Caller, int RequestCode)> OtherAppCallers = new Dictionary<Intent, (Activity, int)>();
        static readonly List<Intent> OtherAppList = new List<Intent>(), ServiceList = new List<Intent>();
        static readonly List<Exception> CrashList = new List<Exception>();
        static readonly List<string> LogList = new List<string>();
        internal static readonly List<string> SnackbarList = new List<string>();
        static string _home, _package;
        static int _startId;

        // ---- the device's settings (they outlast Reset and Launch)

        /// <summary>The device folder: shared preferences, accounts, permissions, files, external storage, logcat.</summary>
        public static string Home
        {
            get => _home ?? (_home = Path.GetFullPath(System.Environment.GetEnvironmentVariable("ANDROID_DEVICE_HOME") ?? ".device"));
            set => _home = Path.GetFullPath(value);
        }

        /// <summary>The app's package name; when null, the app assembly's name in lower case.</summary>
        public static string PackageName { get; set; }
        public static string VersionName { get; set; } = "1.0";
        public static int VersionCode { get; set; } = 1;
        public static int SdkInt { get; set; } = 27;
        public static string ExternalStorageState { get; set; } = Android.OS.Environment.MediaMounted;
        public static ScreenLayout ScreenSize { get; set; } = ScreenLayout.SizeNormal;
        public static SurfaceOrientation Rotation { get; set; } = SurfaceOrientation.Rotation0;
        /// <summary>The account authenticator that AccountManager.GetAuthToken asks when it keeps no token.</summary>
        public static AuthTokenSource Authenticator { get; set; }
        /// <summary>The actions other apps on the device take (for ResolveActivity).</summary>
        public static ICollection<string> OtherApps { get; } = new HashSet<string> { Intent.ActionView, Provider.Settings.ActionDateSettings };
        public static ConnectivityType? Network { get; private set; } = ConnectivityType.Wifi;
        /// <summary>A line for everything the device records (notifications, dialogs, snackbars, starts, crashes...).</summary>
        public static event Action<string> Output;

        internal static string Package => PackageName ?? _package ?? "android.device.app";
        internal static float Density => 3f;

        internal static DisplayMetrics Metrics()
        {
            var landscape = Rotation == SurfaceOrientation.Rotation90 || Rotation == SurfaceOrientation.Rotation270;
            return new DisplayMetrics { WidthPixels = landscape ? 1920 : 1080, HeightPixels = landscape ? 1080 : 1920, Density = Density };
        }

        internal static string Folder(string sub)
        {
            var path = Path.Combine(Home, sub);
            Directory.CreateDirectory(path);
            return path;
        }

        // ---- start and stop

        /// <summary>
        /// Resets the device and starts the app: its [Application] class (made with its (IntPtr, JniHandleOwnership)
        /// constructor) gets OnCreate, then the intent (or the MainLauncher activity) is started. Waits until idle.
        /// </summary>
        public static Application Launch(Assembly app = null, Intent intent = null)
        {
            Reset();
            // The app's data folder is the home folder of its process, as on Android, where the runtime's Personal
            // folder is in the app's data; here .NET takes Personal from $HOME/Documents and answers "" while it is missing.
            System.Environment.SetEnvironmentVariable("HOME", Home);
            Folder("Documents");
            ResourceTable.AppAssembly = app;
            _package = app?.GetName().Name.ToLowerInvariant();
            var appType = app == null ? null : ResourceTable.Types(app).FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && t.GetCustomAttribute<ApplicationAttribute>() != null);
            RunOnUiThread(() =>
            {
                var ctor = appType?.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(IntPtr), typeof(JniHandleOwnership) }, null);
                Application application;
                try { application = ctor != null ? (Application)ctor.Invoke(new object[] { IntPtr.Zero, JniHandleOwnership.DoNotTransfer }) : appType != null ? (Application)Activator.CreateInstance(appType, true) : new Application(); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
                Application.Context = App = application;
                application.OnCreate();
                var start = intent ?? LauncherIntent();
                if (start != null) StartNow(start.AddFlags(ActivityFlags.NewTask), null, -1);
            });
            WaitForIdle();
            return App;
        }

        /// <summary>Drops the running app (its UI thread, activities, dialogs, receivers, services, records) and the statics the stand-in holds.</summary>
        public static void Reset()
        {
            Looper.StartMain();
            lock (Gate)
            {
                Stack.Clear(); Shown.Clear(); Receivers.Clear(); Services.Clear(); NotificationMap.Clear(); OtherAppCallers.Clear();
                OtherAppList.Clear(); ServiceList.Clear(); CrashList.Clear(); LogList.Clear(); SnackbarList.Clear();
            }
            App = null;
            Application.Context = null;
            _package = null;
            ResourceTable.Reset();
            SharedPreferences.Reset();
            AndroidEnvironment.Reset();
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = null;
            lock (Plugin.Iconize.Iconize.Modules) Plugin.Iconize.Iconize.Modules.Clear();
            Xamarin.Forms.Forms.Reset();
        }

        /// <summary>Starts an activity from outside the app (the launcher, a deep link): a new task.</summary>
        public static void Start(Intent intent)
        {
            RunOnUiThread(() => StartNow(intent.AddFlags(ActivityFlags.NewTask), null, -1));
            Settle();
        }

        static Intent LauncherIntent()
        {
            var type = LauncherType();
            return type == null ? null : new Intent(App, type).SetAction(Intent.ActionMain).AddCategory(Intent.CategoryLauncher);
        }

        static Type LauncherType() => ResourceTable.ActivityTypes.FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);

        // ---- the UI thread

        public static void RunOnUiThread(Action action) => Looper.MainLooper.Run(action);

        public static T RunOnUiThread<T>(Func<T> func)
        {
            var result = default(T);
            Looper.MainLooper.Run(() => result = func());
            return result;
        }

        /// <summary>
        /// Waits until the UI thread has nothing queued or running and no async void method started on it is still
        /// going, unless the app is waiting for the user (a dialog with buttons or items is showing).
        /// </summary>
        public static bool WaitForIdle(int timeoutMs = 10000)
        {
            if (Looper.MainLooper.IsCurrentThread) throw new InvalidOperationException("WaitForIdle cannot run on the UI thread");
            var watch = Stopwatch.StartNew();
            for (var quiet = 0; watch.ElapsedMilliseconds < timeoutMs; Thread.Sleep(10))
            {
                var looper = Looper.MainLooper;
                if (looper.IsIdle && (Volatile.Read(ref looper.AsyncOperations) == 0 || AwaitsUser)) { if (++quiet >= 5) return true; }
                else quiet = 0;
            }
            return false;
        }

        /// <summary>Waits until the condition (checked on the UI thread) holds.</summary>
        public static bool WaitUntil(Func<bool> condition, int timeoutMs = 10000)
        {
            var watch = Stopwatch.StartNew();
            do
            {
                if (RunOnUiThread(condition)) return true;
                Thread.Sleep(20);
            } while (watch.ElapsedMilliseconds < timeoutMs);
            return false;
        }

        static bool AwaitsUser { get { lock (Gate) return Shown.Any(d => d.Buttons.Count > 0 || d.Items != null || d.Adapter != null); } }

        static void Settle()
        {
            if (!Looper.MainLooper.IsCurrentThread) WaitForIdle();
        }

        // ---- what is on the screen

        public static Application App { get; private set; }
        public static IReadOnlyList<Activity> Activities { get { lock (Gate) return Stack.ToList(); } }
        public static Activity TopActivity { get { lock (Gate) return Stack.LastOrDefault(); } }
        static Dialog TopDialog { get { lock (Gate) return Shown.LastOrDefault(); } }

        /// <summary>The showing dialogs, the top one last.</summary>
        public static IReadOnlyList<DialogInfo> Dialogs => RunOnUiThread(() => { lock (Gate) return Shown.ToList(); }).Select(d => RunOnUiThread(() => Info(d))).ToList();

        /// <summary>The views on screen (shown, not in a closed drawer) of the top dialog's content, or else of the top activity.</summary>
        public static IReadOnlyList<ViewInfo> Views() => RunOnUiThread(() =>
        {
            var list = new List<ViewInfo>();
            var root = TopDialog?.Content ?? TopActivity?.Decor;
            if (root != null) foreach (var child in root.Children.ToList()) Walk(child, 0, list);
            return list;
        });

        static void Walk(View view, int depth, List<ViewInfo> list)
        {
            if (!view.OnScreen) return;
            list.Add(new ViewInfo(view, depth, IdName(view.Id), view.DeviceText, null));
            if (view is ViewGroup group)
                foreach (var child in group.Children.ToList()) Walk(child, depth + 1, list);
            if (view is NavigationView navigation)
                foreach (var item in navigation.Items) list.Add(new ViewInfo(view, depth + 1, IdName(item.ItemId), item.Title, item));
        }

        public static string IdName(int id) => id == View.NoId ? null : ResourceTable.Name("id", id);

        /// <summary>The screen as text: the top activity, its views and options menu, and the showing dialogs (the top one's views).</summary>
        public static string Screen() => RunOnUiThread(() =>
        {
            var text = new StringBuilder();
            var top = TopActivity;
            var topDialog = TopDialog;
            text.AppendLine(top == null ? "(no activity)" : "[" + top.GetType().Name + "] " + top.Title);
            if (top != null && (topDialog == null || topDialog.Content.ChildCount == 0))
            {
                var list = new List<ViewInfo>();
                foreach (var child in top.Decor.Children.ToList()) Walk(child, 0, list);
                foreach (var v in list) text.AppendLine(new string(' ', 2 + 2 * v.Depth) + v);
            }
            var menu = top?.OptionsMenu.Items;
            if (menu?.Count > 0) text.AppendLine("  menu: " + string.Join(", ", menu.Select(i => "[" + i.Title + "]")));
            foreach (var dialog in Dialogs)
            {
                text.AppendLine("  <dialog> " + dialog);
                if (dialog.Dialog == topDialog) foreach (var v in Views()) text.AppendLine(new string(' ', 4 + 2 * v.Depth) + v);
            }
            return text.ToString();
        });

        // ---- acting as the user

        /// <summary>
        /// Taps what shows the text or has the id name: while a dialog shows, one of its buttons, list items or views;
        /// else a view of the top activity, an item of an open drawer's menu, or an options menu item.
        /// </summary>
        public static void Tap(string textOrId)
        {
            RunOnUiThread(() =>
            {
                var dialog = TopDialog;
                var button = dialog?.Buttons.FirstOrDefault(b => b.Text == textOrId);
                if (button != null) { dialog.Press(button.Which); return; }
                var item = dialog == null ? -1 : ItemTexts(dialog).FindIndex(t => t.Contains(textOrId) || string.Join(" ", t) == textOrId);
                if (item >= 0) { dialog.Press(item); return; }
                var view = Views().FirstOrDefault(v => v.Id == textOrId || v.Text == textOrId);
                if (view?.MenuItem != null) { ((NavigationView)view.View).Select(view.MenuItem); return; }
                if (view != null) { Click(view.View); return; }
                var option = dialog == null ? TopActivity?.OptionsMenu.Items.FirstOrDefault(i => i.Title == textOrId || IdName(i.ItemId) == textOrId) : null;
                if (option == null) throw new InvalidOperationException("Nothing called '" + textOrId + "' to tap on the screen");
                TopActivity.SelectOptionsItem(option);
            });
            Settle();
        }

        public static void Click(View view)
        {
            RunOnUiThread(() =>
            {
                if (!view.OnScreen) throw new InvalidOperationException(view.GetType().Name + " " + IdName(view.Id) + " is not on the screen");
                if (!view.Enabled) throw new InvalidOperationException(view.GetType().Name + " " + IdName(view.Id) + " is not enabled");
                view.PerformClick();
            });
            Settle();
        }

        /// <summary>Types into the text field (by id name, text or hint), or drags the seek bar to the number.</summary>
        public static void Type(string field, string text)
        {
            RunOnUiThread(() =>
            {
                var view = Views().FirstOrDefault(v => v.Id == field || v.Text == field || (v.View as TextView)?.Hint == field)?.View;
                if (view is SeekBar seekBar) seekBar.Drag(int.Parse(text));
                else if (view is EditText edit && edit.Enabled) edit.Text = text;
                else throw new InvalidOperationException("No field '" + field + "' to type into on the screen");
            });
            Settle();
        }

        public static void Touch(View view, MotionEventActions action, float x, float y)
        {
            RunOnUiThread(() => view.DispatchTouchEvent(MotionEvent.Obtain(0, 0, action, x, y, 0)));
            Settle();
        }

        /// <summary>Back: cancels a cancelable dialog, else goes to the top activity's OnBackPressed.</summary>
        public static void PressBack()
        {
            RunOnUiThread(() =>
            {
                var dialog = TopDialog;
                if (dialog == null) TopActivity?.OnBackPressed();
                else if (dialog.Cancelable) dialog.Cancel();
            });
            Settle();
        }

        // ---- records

        public static IReadOnlyDictionary<int, Notification> Notifications { get { lock (Gate) return new Dictionary<int, Notification>(NotificationMap); } }
        /// <summary>Intents started for other apps (no activity of the app takes them): viewers, settings, the account authenticator.</summary>
        public static IReadOnlyList<Intent> OtherAppIntents { get { lock (Gate) return OtherAppList.ToList(); } }
        public static IReadOnlyList<string> Logcat() { lock (Gate) return LogList.ToList(); }

        /// <summary>The user taps the notification: its content intent starts, and an auto-cancel notification goes.</summary>
        public static void TapNotification(int id)
        {
            RunOnUiThread(() =>
            {
                Notification n;
                lock (Gate) n = NotificationMap[id];
                n.ContentIntent?.Send();
                if (n.AutoCancel) CancelNotification(id);
            });
            Settle();
        }

        /// <summary>The other app that was started for a result finishes: the activity that started it gets OnActivityResult.</summary>
        public static void ReturnFromOtherApp(Intent started, Result result, Intent data = null)
        {
            RunOnUiThread(() =>
            {
                (Activity Caller, int RequestCode) start;
                lock (Gate) OtherAppCallers.TryGetValue(started, out start);
                if (start.Caller != null && start.RequestCode >= 0 && !start.Caller.IsDestroyed) start.Caller.OnActivityResult(start.RequestCode, result, data);
            });
            Settle();
        }

        internal static void Record<T>(List<T> list, T item, string line)
        {
            lock (Gate) list.Add(item);
            Output?.Invoke(line);
        }

        internal static int Logcat(string level, string tag, string message)
        {
            var line = DateTime.Now.ToString("HH:mm:ss.fff") + " " + level + "/" + tag + ": " + message;
            lock (Gate)
            {
                LogList.Add(line);
                File.AppendAllText(Path.Combine(Folder(""), "logcat.txt"), line + "\n");
            }
            return line.Length;
        }

        internal static void Crash(Exception e)
        {
            Logcat("E", "AndroidRuntime", "FATAL EXCEPTION: main " + e);
            try { AndroidEnvironment.Raise(e); }
            catch (Exception handlerError) { Logcat("E", "AndroidRuntime", "UnhandledExceptionRaiser failed: " + handlerError); }
            Record(CrashList, e, "crash: " + e.GetType().Name + ": " + e.Message);
        }

        internal static void Notify(int id, Notification notification)
        {
            lock (Gate) NotificationMap[id] = notification;
            Output?.Invoke("notification " + id + ": " + notification);
        }

        internal static void CancelNotification(int id)
        {
            bool removed;
            lock (Gate) removed = NotificationMap.Remove(id);
            if (removed) Output?.Invoke("notification " + id + " cancelled");
        }

        // ---- switches

        /// <summary>Wi-Fi, mobile or (null) no network: ConnectivityManager reports it and receivers get ConnectivityAction.</summary>
        public static void SetConnectivity(ConnectivityType? network)
        {
            Network = network;
            Output?.Invoke("network: " + (network?.ToString() ?? "none"));
            Broadcast(new Intent(ConnectivityManager.ConnectivityAction));
            Settle();
        }

        public static void AddAccount(string name, string password, string type)
        {
            AccountManager.Store.Change(list =>
            {
                list.RemoveAll(a => a.Name == name && a.Type == type);
                list.Add(new AccountManager.Store.Entry { Name = name, Password = password, Type = type });
            });
            Output?.Invoke("account added: " + name);
        }

        public static void GrantPermission(string permission)
        {
            lock (Gate) File.AppendAllLines(Path.Combine(Folder(""), "permissions.txt"), new[] { permission });
        }

        /// <summary>
        /// The system's permission prompt: "Allow" grants the permissions asked for, "Deny" or Back refuses them; then
        /// the activity gets OnRequestPermissionsResult. Without anything to ask, the answer comes at once.
        /// </summary>
        internal static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            void Answer(bool allow)
            {
                if (allow) foreach (var permission in permissions.Where(p => !IsGranted(p))) GrantPermission(permission);
                var results = permissions.Select(p => IsGranted(p) ? Android.Content.PM.Permission.Granted : Android.Content.PM.Permission.Denied).ToArray();
                Looper.MainLooper.Post(() => activity.OnRequestPermissionsResult(requestCode, permissions, results));
            }
            if (permissions.All(IsGranted)) { Answer(false); return; }
            var prompt = new AlertDialog.Builder(activity).SetMessage("Allow " + Package + " to access photos, media, and files on your device?")
                .SetNegativeButton("Deny", (s, e) => Answer(false)).SetPositiveButton("Allow", (s, e) => Answer(true)).SetCancelable(true).Create();
            prompt.OnCanceled = () => Answer(false);
            prompt.Show();
        }

        internal static bool IsGranted(string permission)
        {
            var file = Path.Combine(Home, "permissions.txt");
            lock (Gate) return SdkInt < (int)BuildVersionCodes.M || File.Exists(file) && File.ReadAllLines(file).Contains(permission);
        }

        // ---- the system's part: activities

        internal static void StartActivity(Intent intent, Activity caller, int requestCode)
            => Looper.MainLooper.Post(() => StartNow(intent, caller, requestCode));

        internal static void Finish(Activity activity) => Looper.MainLooper.Post(() => FinishNow(activity));

        static void StartNow(Intent intent, Activity caller, int requestCode)
        {
            var type = Resolve(intent);
            if (type == null)
            {
                lock (Gate) OtherAppCallers[intent] = (caller, requestCode);
                Record(OtherAppList, intent, "started in another app: " + intent);
                return;
            }
            List<Activity> stack;
            lock (Gate) stack = Stack.ToList();
            if ((intent.Flags & ActivityFlags.ClearTask) != 0 && (intent.Flags & ActivityFlags.NewTask) != 0)
                foreach (var a in Enumerable.Reverse(stack)) Destroy(a);
            else if ((intent.Flags & ActivityFlags.ClearTop) != 0 && stack.FindLastIndex(a => a.GetType() == type) is int i && i >= 0)
                foreach (var a in Enumerable.Reverse(stack.Skip(i))) Destroy(a);
            var previous = TopActivity;
            if ((intent.Flags & ActivityFlags.SingleTop) != 0 && previous?.GetType() == type)
            {
                previous.Intent = intent;
                return;
            }
            if (previous != null) Pause(previous);
            var activity = (Activity)Activator.CreateInstance(type);
            var attribute = type.GetCustomAttribute<ActivityAttribute>();
            activity.Intent = intent;
            activity.Title = ResourceTable.Text(attribute?.Label) ?? type.Name;
            if (requestCode >= 0) { activity.Caller = caller; activity.RequestCode = requestCode; }
            lock (Gate) Stack.Add(activity);
            activity.State = ActivityState.Created;
            activity.OnCreate(null);
            EachCallback(c => c.OnActivityCreated(activity, null));
            Start(activity);
            activity.OnPostCreate(null);
            Resume(activity);
            if (previous == null) return;
            Stop(previous);
            if (previous.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true) FinishNow(previous);
        }

        static void FinishNow(Activity activity)
        {
            bool wasTop;
            lock (Gate)
            {
                if (!Stack.Contains(activity)) return;
                wasTop = Stack.Last() == activity;
            }
            activity.IsFinishing = true;
            Pause(activity);
            lock (Gate) Stack.Remove(activity);
            if (activity.Caller != null && !activity.Caller.IsDestroyed)
                activity.Caller.OnActivityResult(activity.RequestCode, activity.ResultCode, activity.ResultData);
            var top = TopActivity;
            if (wasTop && top != null)
            {
                if (top.State == ActivityState.Stopped) Start(top);
                if (top.State != ActivityState.Resumed) Resume(top);
            }
            Destroy(activity);
        }

        static void Start(Activity a)
        {
            if (a.State == ActivityState.Stopped) a.OnRestart();
            a.OnStart();
            a.State = ActivityState.Started;
            EachCallback(c => c.OnActivityStarted(a));
        }

        static void Resume(Activity a)
        {
            a.OnResume();
            a.State = ActivityState.Resumed;
            EachCallback(c => c.OnActivityResumed(a));
        }

        static void Pause(Activity a)
        {
            if (a.State != ActivityState.Resumed) return;
            a.OnPause();
            a.State = ActivityState.Paused;
            EachCallback(c => c.OnActivityPaused(a));
        }

        static void Stop(Activity a)
        {
            if (a.State != ActivityState.Started && a.State != ActivityState.Paused) return;
            if (!a.IsFinishing)
            {
                var state = new Bundle();
                a.OnSaveInstanceState(state);
                EachCallback(c => c.OnActivitySaveInstanceState(a, state));
            }
            a.OnStop();
            a.State = ActivityState.Stopped;
            EachCallback(c => c.OnActivityStopped(a));
        }

        static void Destroy(Activity a)
        {
            if (a.State == ActivityState.Destroyed) return;
            a.IsFinishing = true;
            Pause(a);
            Stop(a);
            lock (Gate) Stack.Remove(a);
            a.OnDestroy();
            a.State = ActivityState.Destroyed;
            EachCallback(c => c.OnActivityDestroyed(a));
            List<Dialog> leaked;
            lock (Gate) leaked = Shown.Where(d => d.Owner == a).ToList();
            foreach (var dialog in leaked)
            {
                Logcat("E", "WindowManager", "Activity " + a.GetType().FullName + " has leaked window of " + dialog.GetType().Name);
                dialog.Dismiss();
            }
        }

        static void EachCallback(Action<Application.IActivityLifecycleCallbacks> call)
        {
            var app = App;
            if (app == null) return;
            List<Application.IActivityLifecycleCallbacks> callbacks;
            lock (app.Callbacks) callbacks = app.Callbacks.ToList();
            foreach (var callback in callbacks) call(callback);
        }

        /// <summary>The activity class the intent names, or that declares a matching [IntentFilter], or null.</summary>
        internal static Type Resolve(Intent intent)
        {
            if (intent.ComponentType != null) return intent.ComponentType;
            if (intent.Action == Intent.ActionMain && intent.Categories.Contains(Intent.CategoryLauncher)) return LauncherType();
            return ResourceTable.ActivityTypes.FirstOrDefault(t => t.GetCustomAttributes<IntentFilterAttribute>().Any(f => Matches(f, intent)));
        }

        static bool Matches(IntentFilterAttribute filter, Intent intent)
        {
            var categories = filter.Categories ?? new string[0];
            if (!filter.Actions.Contains(intent.Action) || !categories.Contains(Intent.CategoryDefault) || !intent.Categories.All(categories.Contains)) return false;
            if (filter.DataScheme == null) return intent.Data == null;
            return intent.Data != null && ResourceTable.Text(filter.DataScheme) == intent.Data.Scheme && (filter.DataHost == null || filter.DataHost == intent.Data.Host);
        }

        internal static bool OtherAppsHandle(Intent intent) => intent.Action != null && OtherApps.Contains(intent.Action);

        /// <summary>
        /// What a frame does, after each burst of work: lays out the top activity's window and the dialogs, runs the
        /// pre-draw listeners and draws the windows that were invalidated.
        /// </summary>
        internal static void Frame()
        {
            var metrics = Metrics();
            List<View> roots;
            lock (Gate) roots = new View[] { Stack.LastOrDefault()?.Decor }.Concat(Shown.Select(d => d.Content)).Where(r => r != null).ToList();
            foreach (var root in roots)
            {
                root.Layout(metrics.WidthPixels, metrics.HeightPixels);
                root.ObserverIfAny?.DispatchOnPreDraw();
                if (!root.NeedsDraw) continue;
                root.NeedsDraw = false;
                if (root.Surface?.Width != root.Width || root.Surface?.Height != root.Height)
                    root.Surface = Android.Graphics.Bitmap.CreateBitmap(root.Width, root.Height, Android.Graphics.Bitmap.Config.Argb8888);
                root.Surface.Sk.Erase(SkiaSharp.SKColors.White);
                root.Draw(new Android.Graphics.Canvas(root.Surface));
            }
        }

        // ---- the system's part: dialogs, broadcasts, services, resources

        internal static Activity OwnerOf(Context context)
        {
            while (!(context is Activity) && context is ContextWrapper wrapper) context = wrapper.BaseContext;
            return context as Activity;
        }

        internal static void ShowDialog(Dialog dialog)
        {
            lock (Gate) Shown.Add(dialog);
            Output?.Invoke("dialog: " + Info(dialog));
        }

        internal static void DismissDialog(Dialog dialog) { lock (Gate) Shown.Remove(dialog); }

        static DialogInfo Info(Dialog d)
            => new DialogInfo(d, d.TitleText, d.MessageText, d.Buttons.Select(b => b.Text).ToList(), ItemTexts(d).Select(t => string.Join(" ", t)).ToList());

        static List<List<string>> ItemTexts(Dialog d)
        {
            if (d.Items != null) return d.Items.Select(i => new List<string> { i }).ToList();
            if (d.Adapter == null) return new List<List<string>>();
            return Enumerable.Range(0, d.Adapter.Count).Select(i => Texts(d.Adapter.GetView(i, null, null)).ToList()).ToList();
        }

        static IEnumerable<string> Texts(View view)
        {
            if (view.Visibility != ViewStates.Visible) yield break;
            if (!string.IsNullOrEmpty(view.DeviceText)) yield return view.DeviceText;
            if (view is ViewGroup group)
                foreach (var text in group.Children.SelectMany(Texts)) yield return text;
        }

        internal static void RegisterReceiver(Context context, BroadcastReceiver receiver, IntentFilter filter) { lock (Gate) Receivers.Add((context, receiver, filter)); }
        internal static void UnregisterReceiver(BroadcastReceiver receiver) { lock (Gate) Receivers.RemoveAll(r => r.Receiver == receiver); }

        /// <summary>Each receiver registered for the action gets OnReceive on the UI thread.</summary>
        internal static void Broadcast(Intent intent)
        {
            List<(Context Context, BroadcastReceiver Receiver, IntentFilter Filter)> targets;
            lock (Gate) targets = Receivers.Where(r => r.Filter.HasAction(intent.Action)).ToList();
            foreach (var target in targets) Looper.MainLooper.Post(() => target.Receiver.OnReceive(target.Context, intent));
        }

        internal static ComponentName StartService(Intent intent)
        {
            var type = intent.ComponentType ?? throw new Java.Lang.IllegalArgumentException("Service Intent must be explicit: " + intent);
            Record(ServiceList, intent, "service started: " + type.FullName);
            Looper.MainLooper.Post(() =>
            {
                Service service;
                lock (Gate) Services.TryGetValue(type, out service);
                if (service == null)
                {
                    service = (Service)Activator.CreateInstance(type);
                    lock (Gate) Services[type] = service;
                    service.OnCreate();
                }
                service.OnStartCommand(intent, 0, Interlocked.Increment(ref _startId));
            });
            return new ComponentName(Package, type.FullName);
        }

        internal static bool StopService(Intent intent)
        {
            Service service = null;
            lock (Gate) if (intent.ComponentType == null || !Services.Remove(intent.ComponentType, out service)) return false;
            Looper.MainLooper.Post(service.OnDestroy);
            Output?.Invoke("service stopped: " + intent.ComponentType.FullName);
            return true;
        }

        internal static string ResourceString(int id) => ResourceTable.String(id);
        internal static Stream OpenAsset(string path) => ResourceTable.OpenAsset(path);
    }

    public sealed class ViewInfo
    {
        internal ViewInfo(View view, int depth, string id, string text, MenuItemImpl menuItem)
        {
            View = view; Depth = depth; Id = id; Text = text; MenuItem = menuItem;
        }

        public View View { get; }
        public int Depth { get; }
        public string Id { get; }
        public string Text { get; }
        public IMenuItem MenuItem { get; }
        public string Type => MenuItem != null ? "MenuItem" : View.GetType().Name;

        public override string ToString()
            => Type + (Id != null ? " #" + Id : "") + (Text != null ? " \"" + Text + "\"" : "") + (MenuItem == null && !View.Enabled ? " (disabled)" : "");
    }

    public sealed class DialogInfo
    {
        internal DialogInfo(Dialog dialog, string title, string message, IReadOnlyList<string> buttons, IReadOnlyList<string> items)
        {
            Dialog = dialog; Title = title; Message = message; Buttons = buttons; Items = items;
        }

        public Dialog Dialog { get; }
        public string Title { get; }
        public string Message { get; }
        public IReadOnlyList<string> Buttons { get; }
        public IReadOnlyList<string> Items { get; }

        public override string ToString()
            => string.Join(" | ", new[] { Dialog.GetType().Name, Title, Message }.Where(t => !string.IsNullOrEmpty(t)))
               + string.Concat(Buttons.Select(b => " [" + b + "]")) + (Items.Count > 0 ? " items: " + string.Join("; ", Items) : "");
    }
}
