using Android.App;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Java.Util.Concurrent;
using System.IO;
using ExifInterface = Android.Media.ExifInterface;
using Uri = Android.Net.Uri;
using Com.Bumptech.Glide;
using Com.Bumptech.Glide.Load.Engine;
using Com.Bumptech.Glide.Load.Resource.Bitmap;

namespace Qualeria.DroidCommon.Utils.Picture
{
    public static class ImagesCompressor
    {
        /// <summary>
        /// Writes a JPEG of the image at uri to outputFile, scaled so neither side exceeds 1080
        /// pixels. FileMode.CreateNew makes this throw if outputFile already exists.
        /// </summary>
        public static void CompressFile(Uri uri, string outputFile, Activity activity)
        {
            ExifInterface ev;
            // From API 24, ExifInterface can read a stream, so content URIs work. Older versions
            // need a file path, so uri.Path is only usable for file URIs.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.N)
            {
                using (var stream = activity.ContentResolver.OpenInputStream(uri))
                {
                    ev = new ExifInterface(stream);
                }
            }
            else
            {
                ev = new ExifInterface(uri.Path);
            }

            int width = ev.GetAttributeInt(ExifInterface.TagImageWidth, -1);
            int height = ev.GetAttributeInt(ExifInterface.TagImageLength, -1);

            // EXIF often lacks the size tags, so -1 comes back. In that case only the image bounds
            // are decoded, without allocating pixels.
            if (width <= 0 || height <= 0)
            {
                var options = new BitmapFactory.Options { InJustDecodeBounds = true, };
                using (var stream = activity.ContentResolver.OpenInputStream(uri))
                {
                    BitmapFactory.DecodeStream(stream, null, options);
                }
                width = options.OutWidth;
                height = options.OutHeight;
            }

            //Max 1080x1080

            if (width > 1080 || height > 1080)
            {
                int targetWidth;
                int targetHeight;
                // Keeps the aspect ratio with the longer side at 1080. For example, 4000x3000
                // gives ratio 1.333 and a target of 1080x810, and 3000x4000 gives 810x1080.
                var ratio = (double)width / height;
                if (ratio > 1.0)
                {
                    targetWidth = 1080;
                    targetHeight = (int)(1080d / ratio);

                }
                else
                {
                    targetWidth = (int)(1080d * ratio);
                    targetHeight = 1080;
                }

                // Get() blocks until Glide finishes, so this must not run on the UI thread. Both
                // caches are skipped so every call decodes fresh from the URI.
                using (var retorno = (GlideBitmapDrawable)Glide.With(activity).
                    Load(uri)
                    .DiskCacheStrategy(DiskCacheStrategy.None).SkipMemoryCache(true)
                    .Into(targetWidth, targetHeight).Get())
                {
                    Android.Graphics.Bitmap rotatedImage = retorno.Bitmap;

                    using (var stream = new FileStream(outputFile, FileMode.CreateNew))
                    {
                        rotatedImage.Compress(Bitmap.CompressFormat.Jpeg, 85, stream);
                        return;
                    }
                }
            }

            // Images already within 1080x1080 are re-encoded at their own size rather than copied,
            // so the output is always a JPEG at quality 85.
            using (var result = (GlideBitmapDrawable)Glide.With(activity).
                   Load(uri)
                   .DiskCacheStrategy(DiskCacheStrategy.None).SkipMemoryCache(true)
                   .Into(width, height).Get())
            {
                Android.Graphics.Bitmap rotated = result.Bitmap;
                using (var stream = new FileStream(outputFile, FileMode.CreateNew))
                {
                    rotated.Compress(Bitmap.CompressFormat.Jpeg, 85, stream);
                }
            }
        }

        /// <summary>
        /// Encodes the bitmap as a JPEG at quality 80 and returns the bytes. ToArray copies the
        /// whole buffer whatever Position is.
        /// </summary>
        public static byte[] CompressImage(Android.Graphics.Bitmap rotatedImage)
        {
            byte[] bitmapData;
            using (var stream = new MemoryStream())
            {
                rotatedImage.Compress(Bitmap.CompressFormat.Jpeg, 80, stream);
                stream.Position = 0;
                bitmapData = stream.ToArray();
            }
            return bitmapData;
        }
    }
}
