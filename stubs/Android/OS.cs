// Stand-in for Android.OS (the main looper that is the device's one UI thread, Handler, Bundle, Build,
// Environment), Android.Util (Log, DisplayMetrics), Android.Preferences and Android.Provider of Mono.Android.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using Android.App;

namespace Android.OS
{
    /// <summary>
    /// The main looper: one dedicated thread that runs every posted action in order, with a synchronization
    /// context so that awaits on it come back to it. Async void methods started on it count as work in hand.
    /// </summary>
    public sealed class Looper
    {
        static readonly object Gate = new object();
        static Looper _main;
        readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        readonly Thread _thread;
        int _pending;
        internal int AsyncOperations;

        Looper()
        {
            _thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            _thread.Start();
        }

        public static Looper MainLooper { get { lock (Gate) return _main ?? (_main = new Looper()); } }
        public static Looper MyLooper() => _main != null && _main.IsCurrentThread ? _main : null;

        internal bool IsCurrentThread => Thread.CurrentThread == _thread;
        internal bool IsIdle => Volatile.Read(ref _pending) == 0;

        /// <summary>Stops the current main looper (its queue is dropped) and starts a new one.</summary>
        internal static void StartMain()
        {
            lock (Gate)
            {
                _main?._queue.CompleteAdding();
                _main = new Looper();
            }
        }

        void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new UiContext(this));
            foreach (var action in _queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                    if (_queue.Count == 0 && !_queue.IsAddingCompleted) AndroidDevice.Frame();
                }
                catch (Exception e) { AndroidDevice.Crash(e); }
                finally { Interlocked.Decrement(ref _pending); }
            }
        }

        /// <summary>Queues the action; false once this looper has quit (the device was reset).</summary>
        internal bool Post(Action action)
        {
            Interlocked.Increment(ref _pending);
            try { _queue.Add(action); return true; }
            catch (InvalidOperationException) { Interlocked.Decrement(ref _pending); return false; }
        }

        /// <summary>Counts the background task as work in hand until the action it hands to this thread is queued.</summary>
        internal void PostWhenDone(Task task, Action after)
        {
            Interlocked.Increment(ref _pending);
            task.ContinueWith(_ => { Post(after); Interlocked.Decrement(ref _pending); });
        }

        internal void PostDelayed(Action action, long delayMillis)
            => Task.Delay(TimeSpan.FromMilliseconds(delayMillis)).ContinueWith(_ => Post(action));

        /// <summary>Runs the action on this thread and waits for it, handing back its exception.</summary>
        internal void Run(Action action)
        {
            if (IsCurrentThread) { action(); return; }
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                if (!Post(() => { try { action(); } catch (Exception e) { error = e; } finally { done.Set(); } }))
                    throw new InvalidOperationException("The device's UI thread has stopped.");
                done.Wait();
            }
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        sealed class UiContext : SynchronizationContext
        {
            readonly Looper _looper;
            public UiContext(Looper looper) { _looper = looper; }
            public override void Post(SendOrPostCallback d, object state) => _looper.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state) => _looper.Run(() => d(state));
            public override void OperationStarted() => Interlocked.Increment(ref _looper.AsyncOperations);
            public override void OperationCompleted() => Interlocked.Decrement(ref _looper.AsyncOperations);
            public override SynchronizationContext CreateCopy() => this;
        }
    }

    public class Handler : Java.Lang.Object
    {
        readonly Looper _looper;
        public Handler() : this(Looper.MyLooper() ?? Looper.MainLooper) { }
        public Handler(Looper looper) { _looper = looper; }
        public bool Post(Action action) => _looper.Post(action);
        public bool PostDelayed(Action action, long delayMillis) { _looper.PostDelayed(action, delayMillis); return true; }
    }

    public interface IBinder : Runtime.IJavaObject { }

    public sealed class Message : Java.Lang.Object { }

    public class Bundle : Java.Lang.Object
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        public Bundle() { }
        public Bundle(Bundle bundle) { PutAll(bundle); }
        public string GetString(string key) => Values.TryGetValue(key, out var v) ? v as string : null;
        public void PutString(string key, string value) => Values[key] = value;
        public bool GetBoolean(string key, bool defaultValue = false) => Values.TryGetValue(key, out var v) && v is bool b ? b : defaultValue;
        public void PutBoolean(string key, bool value) => Values[key] = value;
        public Java.Lang.Object GetParcelable(string key) => Values.TryGetValue(key, out var v) ? v as Java.Lang.Object : null;
        public void PutParcelable(string key, Java.Lang.Object value) => Values[key] = value;
        public void PutAll(Bundle bundle) { foreach (var kv in bundle.Values) Values[kv.Key] = kv.Value; }
        public bool ContainsKey(string key) => Values.ContainsKey(key);
        public override string ToString() => "Bundle[" + string.Join(", ", Values.Select(kv => kv.Key + "=" + kv.Value)) + "]";
    }

    public enum BuildVersionCodes { Kitkat = 19, Lollipop = 21, LollipopMr1 = 22, M = 23, N = 24, NMr1 = 25, O = 26, OMr1 = 27, P = 28 }

    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => (BuildVersionCodes)AndroidDevice.SdkInt;
        }
    }

    public static class Environment
    {
        public const string MediaMounted = "mounted";
        public const string MediaMountedReadOnly = "mounted_ro";
        public const string MediaRemoved = "removed";
        public static string DirectoryPictures = "Pictures";
        public static string ExternalStorageState => AndroidDevice.ExternalStorageState;
        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(AndroidDevice.Folder("sdcard"));
    }
}

namespace Android.Util
{
    public static class Log
    {
        public static int Debug(string tag, string msg) => AndroidDevice.Logcat("D", tag, msg);
        public static int Info(string tag, string msg) => AndroidDevice.Logcat("I", tag, msg);
        public static int Warn(string tag, string msg) => AndroidDevice.Logcat("W", tag, msg);
        public static int Error(string tag, string msg) => AndroidDevice.Logcat("E", tag, msg);
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; set; }
        public int HeightPixels { get; set; }
        public float Density { get; set; }
    }
}

namespace Android.Preferences
{
    public static class PreferenceManager
    {
        public static Content.ISharedPreferences GetDefaultSharedPreferences(Content.Context context)
            => context.GetSharedPreferences(context.PackageName + "_preferences", Content.FileCreationMode.Private);
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionDateSettings = "android.settings.DATE_SETTINGS";
    }
}
