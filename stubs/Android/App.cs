// Stand-in for Android.App of Mono.Android: Application, Activity, Service, the manifest attributes, fragments
// of android.app, notifications and pending intents. The device (AndroidDevice) drives their lifecycles.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public enum Result { Canceled = 0, FirstUser = 1, Ok = -1 }
    public enum StartCommandResult { StickyCompatibility = 0, Sticky = 1, NotSticky = 2, RedeliverIntent = 3 }
    [Flags] public enum StartCommandFlags { Redelivery = 1, Retry = 2 }
    [Flags] public enum PendingIntentFlags { UpdateCurrent = 0x8000000, OneShot = 0x40000000 }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; } = ScreenOrientation.Unspecified;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataScheme { get; set; }
        public string DataHost { get; set; }
    }

    public class Application : ContextWrapper
    {
        internal readonly List<IActivityLifecycleCallbacks> Callbacks = new List<IActivityLifecycleCallbacks>();

        public Application() { }
        protected Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>The running app, set by the device when it creates the app.</summary>
        public static Context Context { get; internal set; }

        public override Context ApplicationContext => this;
        public virtual void OnCreate() { }
        public virtual void OnTerminate() { }
        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) { lock (Callbacks) Callbacks.Add(callback); }
        public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) { lock (Callbacks) Callbacks.Remove(callback); }

        public interface IActivityLifecycleCallbacks
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);
            void OnActivityStarted(Activity activity);
            void OnActivityResumed(Activity activity);
            void OnActivityPaused(Activity activity);
            void OnActivityStopped(Activity activity);
            void OnActivitySaveInstanceState(Activity activity, Bundle outState);
            void OnActivityDestroyed(Activity activity);
        }
    }

    internal enum ActivityState { New, Created, Started, Resumed, Paused, Stopped, Destroyed }

    public class Activity : ContextThemeWrapper
    {
        internal readonly FrameLayout Decor;
        internal Activity Caller;
        internal int RequestCode = -1;
        internal Result ResultCode = Result.Canceled;
        internal Intent ResultData;
        internal ActivityState State;
        MenuImpl _menu;

        public Activity()
        {
            Decor = new FrameLayout(this) { Id = Android.Resource.Id.Content };
            Decor.Window = this;
        }

        public Intent Intent { get; set; }
        public string Title { get; set; }
        public bool IsFinishing { get; internal set; }
        public bool IsDestroyed => State == ActivityState.Destroyed;
        public ScreenOrientation RequestedOrientation { get; set; } = ScreenOrientation.Unspecified;
        public IWindowManager WindowManager => new WindowManager();
        public FragmentManager FragmentManager => new FragmentManager(this);
        public MenuInflater MenuInflater => new MenuInflater(this);

        public void SetContentView(int layoutResID)
        {
            Decor.RemoveAllViews();
            LayoutInflater.From(this).Inflate(layoutResID, Decor, true);
        }

        public void SetContentView(View view)
        {
            Decor.RemoveAllViews();
            Decor.AddView(view);
        }

        public T FindViewById<T>(int id) where T : View => Decor.FindViewById<T>(id);
        public View FindViewById(int id) => Decor.FindViewById(id);

        public void RunOnUiThread(Action action)
        {
            if (Looper.MainLooper.IsCurrentThread) action();
            else Looper.MainLooper.Post(action);
        }

        public void SetResult(Result resultCode) => SetResult(resultCode, null);
        public void SetResult(Result resultCode, Intent data) { ResultCode = resultCode; ResultData = data; }

        public virtual void Finish()
        {
            IsFinishing = true;
            AndroidDevice.Finish(this);
        }

        public override void StartActivity(Intent intent) => StartActivityForResult(intent, -1);
        public virtual void StartActivityForResult(Intent intent, int requestCode) => AndroidDevice.StartActivity(intent, this, requestCode);
        public void InvalidateOptionsMenu() => _menu = null;

        protected internal virtual void OnCreate(Bundle savedInstanceState) { }
        protected internal virtual void OnPostCreate(Bundle savedInstanceState) { }
        protected internal virtual void OnStart() { }
        protected internal virtual void OnRestart() { }
        protected internal virtual void OnResume() { }
        protected internal virtual void OnPause() { }
        protected internal virtual void OnStop() { }
        protected internal virtual void OnDestroy() { }
        protected internal virtual void OnSaveInstanceState(Bundle outState) { }
        protected internal virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
        public virtual void OnBackPressed() => Finish();
        public virtual void OnConfigurationChanged(Configuration newConfig) { }
        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        /// <summary>The options menu (toolbar actions), made when first asked for after each invalidation.</summary>
        internal MenuImpl OptionsMenu
        {
            get
            {
                if (_menu != null) return _menu;
                _menu = new MenuImpl(this);
                OnCreateOptionsMenu(_menu);
                AddFragmentMenus(_menu);
                return _menu;
            }
        }

        internal virtual void AddFragmentMenus(IMenu menu) { }
        internal virtual bool FragmentsSelect(IMenuItem item) => false;
        internal bool SelectOptionsItem(IMenuItem item) => OnOptionsItemSelected(item) || FragmentsSelect(item);
    }

    public abstract class Service : ContextWrapper
    {
        public virtual void OnCreate() { }
        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;
        public abstract IBinder OnBind(Intent intent);
        public virtual void OnDestroy() { }
    }

    public class Notification : Java.Lang.Object
    {
        internal Notification() { }
        public string ContentTitle { get; internal set; }
        public string ContentText { get; internal set; }
        public int SmallIcon { get; internal set; }
        public bool AutoCancel { get; internal set; }
        public PendingIntent ContentIntent { get; internal set; }
        public bool HasProgress { get; internal set; }
        public int Progress { get; internal set; }
        public int ProgressMax { get; internal set; }
        public bool ProgressIndeterminate { get; internal set; }
        public string BigText { get; internal set; }
        public string BigContentTitle { get; internal set; }
        public IReadOnlyList<string> Lines { get; internal set; } = new string[0];
        internal Notification Copy() => (Notification)MemberwiseClone();

        public override string ToString()
        {
            var text = ContentTitle + ": " + ContentText;
            if (HasProgress) text += ProgressIndeterminate ? " [working]" : " [" + Progress + "/" + ProgressMax + "]";
            if (BigText != null) text += " | " + BigText;
            if (Lines.Count > 0) text += " | " + BigContentTitle + ": " + string.Join("; ", Lines);
            return text;
        }
    }

    public class NotificationManager : Java.Lang.Object
    {
        public void Notify(int id, Notification notification) => AndroidDevice.Notify(id, notification);
        public void Cancel(int id) => AndroidDevice.CancelNotification(id);
    }

    public sealed class PendingIntent : Java.Lang.Object
    {
        PendingIntent(Intent intent) { Intent = intent; }
        internal Intent Intent { get; }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
            => new PendingIntent(intent);

        public void Send() => Application.Context.StartActivity(Intent.AddFlags(ActivityFlags.NewTask));
    }

    public class FragmentManager : Java.Lang.Object
    {
        internal FragmentManager(Activity activity) { Activity = activity; }
        internal Activity Activity { get; }
    }

    public class Fragment : Java.Lang.Object
    {
        public Activity Activity { get; internal set; }
        public bool RetainInstance { get; set; }
        public void StartActivityForResult(Intent intent, int requestCode) => Activity.StartActivityForResult(intent, requestCode);
        public virtual void OnDestroyView() { }
    }

    public class DialogFragment : Fragment
    {
        bool _dismissed;
        public bool Cancelable { get; set; } = true;
        public Dialog Dialog { get; private set; }
        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity);

        public void Show(FragmentManager manager, string tag)
        {
            Activity = manager.Activity;
            Dialog = OnCreateDialog(null);
            Dialog.SetCancelable(Cancelable);
            Dialog.OnDismissed = Dismiss;
            Dialog.Show();
        }

        public void Dismiss()
        {
            if (_dismissed || Dialog == null) return;
            _dismissed = true;
            Dialog.Dismiss();
            OnDestroyView();
        }
    }
}
