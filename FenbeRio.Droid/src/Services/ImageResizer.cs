/*
 * Scales a photo file to the current screen's pixel size and returns it as PNG bytes, taking the
 * screen size from OrientationHandler. Both sides use one factor, so the aspect ratio is kept
 * apart from integer truncation.
 */
using System.IO;
using Android.Content;
using Android.Graphics;
using Android.Provider;
using FenbeRio.Services;
using static System.String;
using Exception = System.Exception;

namespace FenbeRio.Droid.Services
{
    public class ImageResizer : IImageResize
    {
        public byte[] ResizeImage(string filePath)
        {
            // DecodeFile yields null for a missing or undecodable file, and the ratio on the next
            // line then throws.
            var origBitmap = BitmapFactory.DecodeFile(filePath);

            var ratio = origBitmap.Width / (float)origBitmap.Height;

            var orientation = new OrientationHandler();
            var screenSize = orientation.GetScreenSize();

            var newWidth = screenSize.Height;
            var newHeight = screenSize.Width;
            // Example on a 1080x1920 portrait screen: a 4000x3000 photo (ratio 1.33) gets the
            // target 1080x1920, factor 1080/3000 = 0.36 and output 1440x1080; a 3000x4000 photo
            // gets the target 1920x1080, factor 1080/3000 = 0.36 and output 1080x1440.
            if (ratio >= 1.0)
            {
                newWidth = screenSize.Width;
                newHeight = screenSize.Height;
            }

            var ScaleFactor = newHeight / origBitmap.Width;
            var ScaleFactor2 = newWidth / origBitmap.Height;
            var cropped_width = 0;
            var cropped_height = 0;

            if (ratio >= 1.0)
            {
                cropped_width = (int)(origBitmap.Width * ScaleFactor2);
                cropped_height = (int)(origBitmap.Height * ScaleFactor2);
            }
            else
            {
                cropped_width = (int)(origBitmap.Width * ScaleFactor);
                cropped_height = (int)(origBitmap.Height * ScaleFactor);
            }

            using (var resizedBitmap = Bitmap.CreateScaledBitmap(origBitmap, cropped_width, cropped_height, false))
            using (var stream = new MemoryStream())
            {
                resizedBitmap.Compress(Bitmap.CompressFormat.Png, 85, stream);
                // Recycle frees the decoded original's pixel memory once the scaled copy has been
                // encoded.
                origBitmap.Recycle();
                return stream.ToArray();
            }
        }
    }
}
