// Stand-in for Android.Graphics and Android.Graphics.Drawables of Mono.Android, drawing with SkiaSharp: bitmaps,
// canvas, paint, paths, matrices, colours and the drawables the app's resources and code make.
using System;
using System.IO;
using SkiaSharp;

namespace Android.Graphics
{
    public struct Color
    {
        readonly int _argb;
        public Color(int argb) { _argb = argb; }
        public byte A => (byte)(_argb >> 24);
        public byte R => (byte)(_argb >> 16);
        public byte G => (byte)(_argb >> 8);
        public byte B => (byte)_argb;
        public static implicit operator int(Color color) => color._argb;
        public static Color Argb(int alpha, int red, int green, int blue) => new Color(alpha << 24 | red << 16 | green << 8 | blue);
        public static Color Black => new Color(unchecked((int)0xFF000000));
        public static Color White => new Color(unchecked((int)0xFFFFFFFF));
        public static Color Red => new Color(unchecked((int)0xFFFF0000));
        public static Color Blue => new Color(unchecked((int)0xFF0000FF));
        public static Color DarkGray => new Color(unchecked((int)0xFF444444));
        public static Color LightGray => new Color(unchecked((int)0xFFCCCCCC));
        public static Color Transparent => new Color(0);
        internal SKColor ToSk() => new SKColor((uint)_argb);
        public override string ToString() => "#" + ((uint)_argb).ToString("X8");
    }

    public sealed class Bitmap : Java.Lang.Object
    {
        internal SKBitmap Sk;
        internal Bitmap(SKBitmap sk) { Sk = sk; }

        public int Width => Sk.Width;
        public int Height => Sk.Height;

        public void Recycle()
        {
            Sk?.Dispose();
            Sk = null;
        }

        protected override void Dispose(bool disposing) => Recycle();

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            using (var image = SKImage.FromBitmap(Sk))
            using (var data = image.Encode(format == CompressFormat.Jpeg ? SKEncodedImageFormat.Jpeg : SKEncodedImageFormat.Png, quality))
            {
                if (data == null) return false;
                data.SaveTo(stream);
                return true;
            }
        }

        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            var sk = new SKBitmap(new SKImageInfo(width, height, config == Config.Argb4444 ? SKColorType.Argb4444 : SKColorType.Rgba8888, SKAlphaType.Premul));
            sk.Erase(SKColors.Transparent);
            return new Bitmap(sk);
        }

        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height) => CreateBitmap(source, x, y, width, height, null, false);

        /// <summary>The given part of the source, mapped through the matrix.</summary>
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
        {
            if (x < 0 || y < 0 || width <= 0 || height <= 0 || x + width > source.Width || y + height > source.Height)
                throw new Java.Lang.IllegalArgumentException("x + width must be <= bitmap.width() and y + height must be <= bitmap.height()");
            var matrix = m?.Sk ?? SKMatrix.Identity;
            var bounds = matrix.MapRect(new SKRect(0, 0, width, height));
            var result = new SKBitmap(Math.Max(1, (int)Math.Round(bounds.Width)), Math.Max(1, (int)Math.Round(bounds.Height)), source.Sk.ColorType, SKAlphaType.Premul);
            using (var canvas = new SKCanvas(result))
            using (var paint = new SKPaint { FilterQuality = filter ? SKFilterQuality.Medium : SKFilterQuality.None })
            {
                canvas.Clear(SKColors.Transparent);
                canvas.Translate(-bounds.Left, -bounds.Top);
                canvas.Concat(ref matrix);
                canvas.DrawBitmap(source.Sk, new SKRect(x, y, x + width, y + height), new SKRect(0, 0, width, height), paint);
            }
            return new Bitmap(result);
        }

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
            => new Bitmap(src.Sk.Resize(new SKImageInfo(dstWidth, dstHeight, src.Sk.ColorType, SKAlphaType.Premul), filter ? SKFilterQuality.Medium : SKFilterQuality.None));

        public enum Config { Argb8888, Argb4444 }
        public enum CompressFormat { Jpeg, Png }
    }

    public static class BitmapFactory
    {
        public class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }
            public int OutWidth { get; set; }
            public int OutHeight { get; set; }
        }

        public static Bitmap DecodeStream(Stream stream) => DecodeStream(stream, null, null);

        public static Bitmap DecodeStream(Stream stream, Rect outPadding, Options opts)
        {
            if (opts?.InJustDecodeBounds == true)
            {
                using (var codec = SKCodec.Create(new SKManagedStream(stream)))
                {
                    opts.OutWidth = codec?.Info.Width ?? -1;
                    opts.OutHeight = codec?.Info.Height ?? -1;
                }
                return null;
            }
            var sk = SKBitmap.Decode(stream);
            if (opts != null) { opts.OutWidth = sk?.Width ?? -1; opts.OutHeight = sk?.Height ?? -1; }
            return sk == null ? null : new Bitmap(sk);
        }

        public static Bitmap DecodeFile(string pathName)
        {
            var sk = File.Exists(pathName) ? SKBitmap.Decode(pathName) : null;
            return sk == null ? null : new Bitmap(sk);
        }
    }

    public class Canvas : Java.Lang.Object
    {
        internal readonly SKCanvas Sk;
        readonly Bitmap _bitmap;

        public Canvas(Bitmap bitmap)
        {
            _bitmap = bitmap;
            Sk = new SKCanvas(bitmap.Sk);
        }

        public int Width => _bitmap.Width;
        public int Height => _bitmap.Height;
        public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint) => Sk.DrawBitmap(bitmap.Sk, left, top, paint?.Sk);
        public void DrawPath(Path path, Paint paint) => Sk.DrawPath(path.Sk, paint.Sk);
        public void DrawColor(Color color) => Sk.DrawColor(color.ToSk());
        public bool ClipRect(Rect rect) { Sk.ClipRect(new SKRect(rect.Left, rect.Top, rect.Right, rect.Bottom)); return true; }
        public int Save() => Sk.Save();
        public void Restore() => Sk.Restore();
        public void Translate(float dx, float dy) => Sk.Translate(dx, dy);
        public void Concat(Matrix matrix) { var m = matrix.Sk; Sk.Concat(ref m); }
    }

    [Flags]
    public enum PaintFlags { AntiAlias = 1, FilterBitmap = 2, Dither = 4 }

    public class Paint : Java.Lang.Object
    {
        internal readonly SKPaint Sk = new SKPaint { Color = SKColors.Black, Style = SKPaintStyle.Fill };

        public Paint() { }
        public Paint(PaintFlags flags)
        {
            AntiAlias = (flags & PaintFlags.AntiAlias) != 0;
            Dither = (flags & PaintFlags.Dither) != 0;
        }

        public bool AntiAlias { get => Sk.IsAntialias; set => Sk.IsAntialias = value; }
        public bool Dither { get => Sk.IsDither; set => Sk.IsDither = value; }
        public Color Color { get => new Color((int)(uint)Sk.Color); set => Sk.Color = value.ToSk(); }
        public float StrokeWidth { get => Sk.StrokeWidth; set => Sk.StrokeWidth = value; }
        public Join StrokeJoin { get => (Join)Sk.StrokeJoin; set => Sk.StrokeJoin = (SKStrokeJoin)value; }
        public Cap StrokeCap { get => (Cap)Sk.StrokeCap; set => Sk.StrokeCap = (SKStrokeCap)value; }
        public void SetStyle(Style style) => Sk.Style = (SKPaintStyle)style;

        public Xfermode SetXfermode(Xfermode xfermode)
        {
            Sk.BlendMode = (xfermode as PorterDuffXfermode)?.BlendMode ?? SKBlendMode.SrcOver;
            return xfermode;
        }

        public enum Join { Miter = SKStrokeJoin.Miter, Round = SKStrokeJoin.Round, Bevel = SKStrokeJoin.Bevel }
        public enum Cap { Butt = SKStrokeCap.Butt, Round = SKStrokeCap.Round, Square = SKStrokeCap.Square }
        public enum Style { Fill = SKPaintStyle.Fill, Stroke = SKPaintStyle.Stroke, FillAndStroke = SKPaintStyle.StrokeAndFill }
    }

    public class Path : Java.Lang.Object
    {
        internal readonly SKPath Sk = new SKPath();
        public void Reset() => Sk.Reset();
        public void MoveTo(float x, float y) => Sk.MoveTo(x, y);
        public void QuadTo(float x1, float y1, float x2, float y2) => Sk.QuadTo(x1, y1, x2, y2);
        public void Offset(float dx, float dy) => Sk.Offset(dx, dy);
        public void AddCircle(float x, float y, float radius, Direction dir)
            => Sk.AddCircle(x, y, radius, dir == Direction.Cw ? SKPathDirection.Clockwise : SKPathDirection.CounterClockwise);

        public enum Direction { Cw, Ccw }
    }

    public static class PorterDuff
    {
        public enum Mode { Clear, Src, Dst, SrcOver, DstOver, SrcIn, DstIn, SrcOut, DstOut, SrcAtop, DstAtop, Xor, Multiply, Screen }

        internal static SKBlendMode ToSk(Mode mode)
        {
            switch (mode)
            {
                case Mode.SrcAtop: return SKBlendMode.SrcATop;
                case Mode.DstAtop: return SKBlendMode.DstATop;
                case Mode.Multiply: return SKBlendMode.Multiply;
                case Mode.Screen: return SKBlendMode.Screen;
                default: return (SKBlendMode)(int)mode;
            }
        }
    }

    public class Xfermode : Java.Lang.Object { }

    public class PorterDuffXfermode : Xfermode
    {
        public PorterDuffXfermode(PorterDuff.Mode mode) { BlendMode = PorterDuff.ToSk(mode); }
        internal SKBlendMode BlendMode { get; }
    }

    public class Rect : Java.Lang.Object
    {
        public Rect(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public int Left, Top, Right, Bottom;
        public int Width() => Right - Left;
        public int Height() => Bottom - Top;
    }

    public class Matrix : Java.Lang.Object
    {
        internal SKMatrix Sk = SKMatrix.Identity;
        public bool PostScale(float sx, float sy) { Sk = Sk.PostConcat(SKMatrix.CreateScale(sx, sy)); return true; }
        public bool PostTranslate(float dx, float dy) { Sk = Sk.PostConcat(SKMatrix.CreateTranslation(dx, dy)); return true; }

        /// <summary>The nine values in Android's order: scale X, skew X, translate X, skew Y, scale Y, translate Y, perspective.</summary>
        public void GetValues(float[] values) => Array.Copy(Sk.Values, values, 9);
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        internal string Name;
        SKColorFilter _filter;
        byte _alpha = 255;

        public Rect Bounds { get; set; } = new Rect(0, 0, 0, 0);
        public virtual int IntrinsicWidth => -1;
        public virtual int IntrinsicHeight => -1;
        public void SetBounds(int left, int top, int right, int bottom) => Bounds = new Rect(left, top, right, bottom);
        public void SetAlpha(int alpha) => _alpha = (byte)Math.Max(0, Math.Min(255, alpha));
        public void SetColorFilter(Color color, PorterDuff.Mode mode) => _filter = SKColorFilter.CreateBlendMode(color.ToSk(), PorterDuff.ToSk(mode));
        public virtual void Draw(Canvas canvas) { }
        internal SKPaint NewPaint() => new SKPaint { ColorFilter = _filter, Color = SKColors.Black.WithAlpha(_alpha), IsAntialias = true };
        internal SKRect BoundsRect => new SKRect(Bounds.Left, Bounds.Top, Bounds.Right, Bounds.Bottom);
        public override string ToString() => Name ?? GetType().Name;
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Content.Res.Resources res, Bitmap bitmap) { Bitmap = bitmap; }
        public Bitmap Bitmap { get; }
        public override int IntrinsicWidth => Bitmap?.Width ?? -1;
        public override int IntrinsicHeight => Bitmap?.Height ?? -1;
        public override string ToString() => Name ?? (Bitmap == null ? "bitmap" : "bitmap " + Bitmap.Width + "x" + Bitmap.Height);

        public override void Draw(Canvas canvas)
        {
            if (Bitmap?.Sk == null) return;
            using (var paint = NewPaint()) canvas.Sk.DrawBitmap(Bitmap.Sk, BoundsRect, paint);
        }
    }

    /// <summary>A &lt;shape&gt; drawable of the resources: an oval or rectangle filled with its solid colour.</summary>
    internal sealed class ShapeResourceDrawable : Drawable
    {
        readonly bool _oval;
        readonly Color _color;
        readonly int _width, _height;

        public ShapeResourceDrawable(bool oval, Color color, int width, int height) { _oval = oval; _color = color; _width = width; _height = height; }
        public override int IntrinsicWidth => _width;
        public override int IntrinsicHeight => _height;

        public override void Draw(Canvas canvas)
        {
            using (var paint = NewPaint())
            {
                paint.Color = _color.ToSk().WithAlpha((byte)(_color.A * paint.Color.Alpha / 255));
                if (_oval) canvas.Sk.DrawOval(BoundsRect, paint);
                else canvas.Sk.DrawRect(BoundsRect, paint);
            }
        }
    }
}
