// Stand-in for Glide 3 (Com.Bumptech.Glide: image loading with SkiaSharp), Xamarin.Insights (reports go to the
// device's log), Plugin.CurrentActivity and Plugin.Iconize with its FontAwesome module.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Com.Bumptech.Glide.Load.Resource.Bitmap;
using Com.Bumptech.Glide.Request;
using Com.Bumptech.Glide.Request.Target;
using SkiaSharp;

namespace Com.Bumptech.Glide
{
    public sealed class Glide : Java.Lang.Object
    {
        public static RequestManager With(Context context) => new RequestManager();
    }

    public sealed class RequestManager : Java.Lang.Object
    {
        public DrawableTypeRequest Load(Java.IO.File file) => new DrawableTypeRequest(file.AbsolutePath, file);
        public DrawableTypeRequest Load(Android.Net.Uri uri) => new DrawableTypeRequest(uri, uri);
        public DrawableTypeRequest Load(string model) => new DrawableTypeRequest(model, new Java.Lang.String(model));
    }

    /// <summary>Loads a file, file/content URI or http(s) URL off the UI thread and fits (or centre-crops) it to the target.</summary>
    public sealed class DrawableTypeRequest : Java.Lang.Object
    {
        static readonly HttpClient Http = new HttpClient();
        readonly object _source;
        readonly Java.Lang.Object _model;
        bool _centerCrop;
        IRequestListener _listener;

        internal DrawableTypeRequest(object source, Java.Lang.Object model) { _source = source; _model = model; }

        public DrawableTypeRequest CenterCrop() { _centerCrop = true; return this; }
        public DrawableTypeRequest DiskCacheStrategy(Load.Engine.DiskCacheStrategy strategy) => this;
        public DrawableTypeRequest SkipMemoryCache(bool skip) => this;
        public DrawableTypeRequest Listener(IRequestListener requestListener) { _listener = requestListener; return this; }

        public ITarget Into(ImageView view)
        {
            var target = new ViewTarget();
            int width = view.Width, height = view.Height;
            var load = Task.Run(() => Decode(width, height));
            Looper.MainLooper.PostWhenDone(load, () =>
            {
                if (load.IsFaulted)
                {
                    var e = load.Exception.GetBaseException();
                    _listener?.OnException(new Java.Lang.Exception(e.Message, e), _model, target, true);
                }
                else if (_listener == null || !_listener.OnResourceReady(load.Result, _model, target, false, true))
                    view.SetImageDrawable(load.Result);
            });
            return target;
        }

        public IFutureTarget Into(int width, int height) => new FutureTarget(() => Decode(width, height));

        GlideBitmapDrawable Decode(int width, int height)
        {
            SKBitmap sk;
            if (_source is Android.Net.Uri uri) sk = SKBitmap.Decode(ContentResolver.LocalPath(uri));
            else if (_source is string s && (s.StartsWith("http://") || s.StartsWith("https://"))) sk = SKBitmap.Decode(Http.GetByteArrayAsync(s).Result);
            else sk = File.Exists((string)_source) ? SKBitmap.Decode((string)_source) : null;
            if (sk == null) throw new IOException("Could not decode " + _model);
            if (width > 0 && height > 0)
            {
                var scale = _centerCrop ? Math.Max((float)width / sk.Width, (float)height / sk.Height) : Math.Min((float)width / sk.Width, (float)height / sk.Height);
                int w = _centerCrop ? width : Math.Max(1, (int)Math.Round(sk.Width * scale)), h = _centerCrop ? height : Math.Max(1, (int)Math.Round(sk.Height * scale));
                var result = new SKBitmap(w, h);
                using (var canvas = new SKCanvas(result))
                using (var paint = new SKPaint { FilterQuality = SKFilterQuality.Medium })
                {
                    float dw = sk.Width * scale, dh = sk.Height * scale;
                    canvas.DrawBitmap(sk, new SKRect((w - dw) / 2, (h - dh) / 2, (w + dw) / 2, (h + dh) / 2), paint);
                }
                sk.Dispose();
                sk = result;
            }
            return new GlideBitmapDrawable(new Android.Graphics.Bitmap(sk));
        }

        sealed class ViewTarget : Java.Lang.Object, ITarget { }

        sealed class FutureTarget : Java.Lang.Object, IFutureTarget
        {
            readonly Func<GlideBitmapDrawable> _load;
            public FutureTarget(Func<GlideBitmapDrawable> load) { _load = load; }

            public Java.Lang.Object Get()
            {
                if (Looper.MainLooper?.IsCurrentThread == true) throw new Java.Lang.IllegalArgumentException("You must call this method on a background thread");
                return _load();
            }
        }
    }
}

namespace Com.Bumptech.Glide.Load.Engine
{
    public sealed class DiskCacheStrategy : Java.Lang.Object
    {
        DiskCacheStrategy() { }
        public static DiskCacheStrategy None { get; } = new DiskCacheStrategy();
        public static DiskCacheStrategy All { get; } = new DiskCacheStrategy();
    }
}

namespace Com.Bumptech.Glide.Load.Resource.Bitmap
{
    public class GlideBitmapDrawable : Android.Graphics.Drawables.BitmapDrawable
    {
        public GlideBitmapDrawable(Android.Graphics.Bitmap bitmap) : base(null, bitmap) { }
    }
}

namespace Com.Bumptech.Glide.Request
{
    public interface IRequestListener
    {
        bool OnException(Java.Lang.Exception e, Java.Lang.Object model, ITarget target, bool isFirstResource);
        bool OnResourceReady(Java.Lang.Object resource, Java.Lang.Object model, ITarget target, bool isFromMemoryCache, bool isFirstResource);
    }

    public interface IFutureTarget : ITarget
    {
        Java.Lang.Object Get();
    }
}

namespace Com.Bumptech.Glide.Request.Target
{
    public interface ITarget { }
}

namespace Xamarin
{
    public static class Insights
    {
        public enum Severity { Warning, Error, Critical }

        public static void Initialize(string apiKey, Context appContext, bool ensureCrashReporting)
            => Android.Util.Log.Info("Insights", "initialized");

        public static void Report(Exception exception = null, Severity warningLevel = Severity.Warning)
            => Android.Util.Log.Warn("Insights", warningLevel + ": " + exception);

        public static void Identify(string uid, IDictionary<string, string> table)
            => Android.Util.Log.Info("Insights", "identify " + uid);
    }
}

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; set; }
    }

    public static class CrossCurrentActivity
    {
        sealed class CurrentActivity : ICurrentActivity
        {
            public Activity Activity { get; set; }
        }

        public static ICurrentActivity Current { get; } = new CurrentActivity();
    }
}

namespace Plugin.Iconize
{
    public interface IIconModule
    {
        string FontName { get; }
    }

    /// <summary>The icon fonts the app has registered.</summary>
    public static class Iconize
    {
        internal static readonly List<IIconModule> Modules = new List<IIconModule>();

        public static IconizeBuilder With(IIconModule module) => new IconizeBuilder().With(module);

        public sealed class IconizeBuilder
        {
            public IconizeBuilder With(IIconModule module)
            {
                lock (Modules) Modules.Add(module);
                return this;
            }
        }
    }
}

namespace Plugin.Iconize.Fonts
{
    public sealed class FontAwesomeModule : IIconModule
    {
        public string FontName => "FontAwesome";
    }
}
