// Stand-in for Android.Net (Uri, ConnectivityManager), Android.Accounts (AccountManager over the device folder's
// accounts.json and a pluggable authenticator), Android.Webkit.MimeTypeMap and Android.Media.ExifInterface.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;

namespace Android.Net
{
    public sealed class Uri : Java.Lang.Object
    {
        readonly string _text;
        readonly System.Uri _uri;

        Uri(string text)
        {
            _text = text;
            System.Uri.TryCreate(text, UriKind.Absolute, out _uri);
        }

        public static Uri Parse(string uriString) => new Uri(uriString);
        public string Scheme => _uri?.Scheme;
        public string Host => _uri?.Host;
        public string Path => _uri == null ? _text : _uri.IsFile ? _uri.LocalPath : System.Uri.UnescapeDataString(_uri.AbsolutePath);
        public override string ToString() => _text;
    }

    public enum ConnectivityType { Mobile = 0, Wifi = 1 }

    public class NetworkInfo : Java.Lang.Object
    {
        internal NetworkInfo(ConnectivityType type) { Type = type; }
        public ConnectivityType Type { get; }
        public bool IsConnected => true;
    }

    /// <summary>Reports the device's network switch (AndroidDevice.SetConnectivity).</summary>
    public class ConnectivityManager : Java.Lang.Object
    {
        public const string ConnectivityAction = "android.net.conn.CONNECTIVITY_CHANGE";
        public NetworkInfo ActiveNetworkInfo => AndroidDevice.Network is ConnectivityType type ? new NetworkInfo(type) : null;
    }
}

namespace Android.Accounts
{
    public class Account : Java.Lang.Object
    {
        public Account(string name, string type) { Name = name; Type = type; }
        public string Name { get; }
        public string Type { get; }
        public override string ToString() => "Account {name=" + Name + ", type=" + Type + "}";
    }

    public class AuthenticatorException : Java.Lang.Exception
    {
        public AuthenticatorException(string message) : base(message) { }
    }

    public interface IAccountManagerFuture
    {
        Java.Lang.Object Result { get; }
        bool IsDone { get; }
    }

    public interface IAccountManagerCallback
    {
        void Run(IAccountManagerFuture future);
    }

    /// <summary>The device's authenticator: a token for the account and password, or null when it needs the user.</summary>
    public delegate string AuthTokenSource(Account account, string password, string authTokenType);

    public sealed class AccountManager : Java.Lang.Object
    {
        public const string KeyAuthtoken = "authtoken";
        public const string KeyIntent = "intent";
        public const string KeyAccountName = "authAccount";
        public const string KeyAccountType = "accountType";
        public const string ActionAuthenticatorIntent = "android.accounts.AccountAuthenticator";

        public static AccountManager Get(Context context) => new AccountManager();

        public Account[] GetAccountsByType(string type)
            => Store.Load().Where(a => a.Type == type).Select(a => new Account(a.Name, a.Type)).ToArray();

        public void InvalidateAuthToken(string accountType, string authToken)
            => Store.Change(list =>
            {
                foreach (var a in list.Where(a => a.Type == accountType))
                    foreach (var key in a.Tokens.Where(t => t.Value == authToken).Select(t => t.Key).ToList()) a.Tokens.Remove(key);
            });

        public IAccountManagerFuture GetAuthToken(Account account, string authTokenType, Bundle options, bool notifyAuthFailure,
            IAccountManagerCallback callback, Handler handler)
            => new Future(() => TokenBundle(account, authTokenType), callback, handler);

        public IAccountManagerFuture AddAccount(string accountType, string authTokenType, string[] requiredFeatures,
            Bundle addAccountOptions, Activity activity, IAccountManagerCallback callback, Handler handler)
            => new Future(() =>
            {
                var intent = AuthenticatorIntent(null, accountType, authTokenType);
                var bundle = new Bundle();
                if (activity != null) activity.StartActivity(intent);
                else bundle.PutParcelable(KeyIntent, intent);
                return bundle;
            }, callback, handler);

        /// <summary>A kept token, else one from the device's authenticator, else the authenticator's screen as KeyIntent.</summary>
        static Bundle TokenBundle(Account account, string authTokenType)
        {
            var entry = Store.Load().FirstOrDefault(a => a.Name == account.Name && a.Type == account.Type)
                ?? throw new AuthenticatorException("No such account: " + account);
            if (!entry.Tokens.TryGetValue(authTokenType, out var token))
            {
                token = AndroidDevice.Authenticator?.Invoke(account, entry.Password, authTokenType);
                if (!string.IsNullOrEmpty(token))
                    Store.Change(list => list.First(a => a.Name == entry.Name && a.Type == entry.Type).Tokens[authTokenType] = token);
            }
            var bundle = new Bundle();
            if (string.IsNullOrEmpty(token))
            {
                bundle.PutParcelable(KeyIntent, AuthenticatorIntent(account.Name, account.Type, authTokenType));
                return bundle;
            }
            bundle.PutString(KeyAccountName, account.Name);
            bundle.PutString(KeyAccountType, account.Type);
            bundle.PutString(KeyAuthtoken, token);
            return bundle;
        }

        static Intent AuthenticatorIntent(string accountName, string accountType, string authTokenType)
        {
            var intent = new Intent(ActionAuthenticatorIntent).PutExtra(KeyAccountType, accountType).PutExtra("authTokenType", authTokenType);
            return accountName == null ? intent : intent.PutExtra(KeyAccountName, accountName);
        }

        sealed class Future : Java.Lang.Object, IAccountManagerFuture
        {
            readonly Lazy<Bundle> _result;

            public Future(Func<Bundle> work, IAccountManagerCallback callback, Handler handler)
            {
                _result = new Lazy<Bundle>(work);
                if (callback != null)
                    Task.Run(() => { try { _ = _result.Value; } catch { } (handler ?? new Handler(Looper.MainLooper)).Post(() => callback.Run(this)); });
            }

            public Java.Lang.Object Result
            {
                get
                {
                    if (!_result.IsValueCreated && Looper.MainLooper?.IsCurrentThread == true)
                        throw new Java.Lang.IllegalStateException("calling this from your main thread can lead to deadlock");
                    return _result.Value;
                }
            }

            public bool IsDone => _result.IsValueCreated;
        }

        /// <summary>accounts.json in the device folder: name, type, password and auth tokens of each account.</summary>
        internal static class Store
        {
            internal sealed class Entry
            {
                public string Name { get; set; }
                public string Type { get; set; }
                public string Password { get; set; }
                public Dictionary<string, string> Tokens { get; set; } = new Dictionary<string, string>();
            }

            static readonly object Gate = new object();
            static string FilePath => Path.Combine(AndroidDevice.Home, "accounts.json");

            internal static List<Entry> Load()
            {
                lock (Gate)
                    return File.Exists(FilePath) ? JsonSerializer.Deserialize<List<Entry>>(File.ReadAllText(FilePath)) : new List<Entry>();
            }

            internal static void Change(Action<List<Entry>> change)
            {
                lock (Gate)
                {
                    var list = Load();
                    change(list);
                    Directory.CreateDirectory(AndroidDevice.Home);
                    File.WriteAllText(FilePath, JsonSerializer.Serialize(list, new JsonSerializerOptions { WriteIndented = true }));
                }
            }
        }
    }
}

namespace Android.Webkit
{
    public sealed class MimeTypeMap : Java.Lang.Object
    {
        static readonly Dictionary<string, string> Types = new Dictionary<string, string>
        {
            ["jpg"] = "image/jpeg", ["jpeg"] = "image/jpeg", ["png"] = "image/png", ["gif"] = "image/gif", ["bmp"] = "image/bmp",
            ["webp"] = "image/webp", ["pdf"] = "application/pdf", ["txt"] = "text/plain", ["html"] = "text/html", ["xml"] = "text/xml",
            ["doc"] = "application/msword", ["docx"] = "application/vnd.openxmlformats-officedocument.wordprocessingml.document",
            ["xls"] = "application/vnd.ms-excel", ["xlsx"] = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet",
            ["zip"] = "application/zip", ["mp4"] = "video/mp4"
        };

        public static MimeTypeMap Singleton { get; } = new MimeTypeMap();

        /// <summary>The extension of the URL's last segment when the segment holds only URL-safe characters, else "".</summary>
        public static string GetFileExtensionFromUrl(string url)
        {
            var name = url.Split('#')[0].Split('?')[0];
            name = name.Substring(name.LastIndexOf('/') + 1);
            var dot = name.LastIndexOf('.');
            var safe = name.All(c => char.IsLetterOrDigit(c) && c < 128 || "_.-()%~!*'".IndexOf(c) >= 0);
            return dot >= 0 && safe ? name.Substring(dot + 1) : "";
        }

        public string GetMimeTypeFromExtension(string extension) => extension != null && Types.TryGetValue(extension, out var t) ? t : null;
        public string GetExtensionFromMimeType(string mimeType) => Types.FirstOrDefault(kv => kv.Value == mimeType).Key;
    }
}

namespace Android.Media
{
    /// <summary>Reads the integer tags of a JPEG's first EXIF directory.</summary>
    public class ExifInterface : Java.Lang.Object
    {
        public const string TagImageWidth = "ImageWidth";
        public const string TagImageLength = "ImageLength";
        public const string TagOrientation = "Orientation";
        static readonly Dictionary<string, int> Tags = new Dictionary<string, int> { [TagImageWidth] = 0x100, [TagImageLength] = 0x101, [TagOrientation] = 0x112 };
        readonly Dictionary<int, int> _values = new Dictionary<int, int>();

        public ExifInterface(string filename) { using (var s = File.OpenRead(filename)) Read(s); }
        public ExifInterface(Stream inputStream) { Read(inputStream); }

        public int GetAttributeInt(string tag, int defaultValue)
            => Tags.TryGetValue(tag, out var id) && _values.TryGetValue(id, out var v) ? v : defaultValue;

        void Read(Stream stream)
        {
            var ms = new MemoryStream();
            stream.CopyTo(ms);
            var d = ms.ToArray();
            if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8) return;
            try
            {
                for (var p = 2; p + 4 <= d.Length && d[p] == 0xFF && d[p + 1] != 0xDA; p += 2 + (d[p + 2] << 8 | d[p + 3]))
                {
                    if (d[p + 1] != 0xE1 || Encoding.ASCII.GetString(d, p + 4, 4) != "Exif") continue;
                    var t = p + 10;
                    var le = d[t] == 'I';
                    int U16(int o) => le ? d[o] | d[o + 1] << 8 : d[o] << 8 | d[o + 1];
                    int U32(int o) => le ? U16(o) | U16(o + 2) << 16 : U16(o) << 16 | U16(o + 2);
                    var ifd = t + U32(t + 4);
                    for (int i = 0, n = U16(ifd); i < n; i++)
                    {
                        var e = ifd + 2 + i * 12;
                        _values[U16(e)] = U16(e + 2) == 3 ? U16(e + 8) : U32(e + 8);
                    }
                    return;
                }
            }
            catch (IndexOutOfRangeException) { }
        }
    }
}
