// Stand-in for the Java bindings of Mono.Android (Java.Lang, Java.IO, Java.Util): plain .NET types with the
// members the app calls.
using System;
using System.Threading;

namespace Java.Lang
{
    public interface ICharSequence
    {
        int Length();
    }

    public class Object : IDisposable, Android.Runtime.IJavaObject
    {
        public Object() { }
        public Object(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) { }
        public IntPtr Handle => IntPtr.Zero;
        public void Dispose() { Dispose(true); }
        protected virtual void Dispose(bool disposing) { }
    }

    public sealed class String : Object, ICharSequence
    {
        readonly string _value;
        public String(string value) { _value = value ?? ""; }
        public int Length() => _value.Length;
        public override string ToString() => _value;
        public override bool Equals(object obj) => obj is String s && s._value == _value;
        public override int GetHashCode() => _value.GetHashCode();
    }

    public class Throwable : System.Exception
    {
        public Throwable() { }
        public Throwable(string message, System.Exception cause = null) : base(message, cause) { }
    }

    public class Exception : Throwable
    {
        public Exception() { }
        public Exception(string message, System.Exception cause = null) : base(message, cause) { }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException(string message, System.Exception cause = null) : base(message, cause) { }
    }

    public class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException(string message) : base(message) { }
    }

    public class ClassCastException : RuntimeException
    {
        public ClassCastException(string message) : base(message) { }
    }

    public class IllegalStateException : RuntimeException
    {
        public IllegalStateException(string message, Throwable cause = null) : base(message, cause) { }
    }

    public static class JavaSystem
    {
        public static void Gc() => GC.Collect();
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path) { Path = path; }
        public string Path { get; }
        public string AbsolutePath => System.IO.Path.GetFullPath(Path);
        public string Name => System.IO.Path.GetFileName(Path);
        public bool Exists() => System.IO.File.Exists(Path) || System.IO.Directory.Exists(Path);
        public override string ToString() => Path;
    }
}

namespace Java.Util
{
    public sealed class Locale : Java.Lang.Object
    {
        static Locale _default = new Locale("en", "US");
        public Locale(string language, string country) { Language = language; Country = country; }
        public string Language { get; }
        public string Country { get; }
        /// <summary>The device's language; Java's Locale.setDefault sets it.</summary>
        public static Locale Default { get => Volatile.Read(ref _default); set => Volatile.Write(ref _default, value); }
        public override string ToString() => Language + "_" + Country;
    }
}

namespace Java.Util.Concurrent
{
    public enum TimeUnit { Milliseconds, Seconds }
}
