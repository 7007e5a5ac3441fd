// Stand-in for Android.Runtime of Mono.Android (JNI handles, JavaList, JavaCast, the unhandled-exception hook)
// and for the framework's own ids in Android.Resource.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }

    public static class Extensions
    {
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject
            => instance == null ? null : (TResult)(object)instance;
    }

    public static class ResourceIdManager
    {
        /// <summary>The hand-written Resource classes already hold their final values.</summary>
        public static void UpdateIdValues() { }
    }

    public class RaiseThrowableEventArgs : EventArgs
    {
        public RaiseThrowableEventArgs(Exception e) { Exception = e; }
        public Exception Exception { get; }
        public bool Handled { get; set; }
    }

    public static class AndroidEnvironment
    {
        /// <summary>Raised for an exception that escapes onto the UI thread, before the device records the crash.</summary>
        public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;

        internal static void Raise(Exception e) => UnhandledExceptionRaiser?.Invoke(null, new RaiseThrowableEventArgs(e));
        internal static void Reset() => UnhandledExceptionRaiser = null;
    }

    public class JavaList<T> : Java.Lang.Object, IList<T>
    {
        readonly List<T> _items;
        public JavaList() { _items = new List<T>(); }
        public JavaList(IEnumerable<T> items) { _items = new List<T>(items); }
        public T this[int index] { get => _items[index]; set => _items[index] = value; }
        public int Count => _items.Count;
        public bool IsReadOnly => false;
        public void Add(T item) => _items.Add(item);
        public void Clear() => _items.Clear();
        public bool Contains(T item) => _items.Contains(item);
        public void CopyTo(T[] array, int arrayIndex) => _items.CopyTo(array, arrayIndex);
        public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => _items.GetEnumerator();
        public int IndexOf(T item) => _items.IndexOf(item);
        public void Insert(int index, T item) => _items.Insert(index, item);
        public bool Remove(T item) => _items.Remove(item);
        public void RemoveAt(int index) => _items.RemoveAt(index);
    }
}

namespace Android
{
    /// <summary>The framework's resource ids (android.R).</summary>
    public partial class Resource
    {
        public partial class Id
        {
            public const int Home = 0x0102002c;
            public const int Content = 0x01020002;
            public const int Text1 = 0x01020014;
        }
    }
}
