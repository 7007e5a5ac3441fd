// Stand-in for the device's camera app and photo gallery as Plugin.Media reaches them: the camera takes a photo (a
// JPEG drawn with SkiaSharp) into the app's external Pictures folder under the directory and name the app asks for;
// the gallery hands over a copy of its newest picture (the device's DCIM/Camera folder; a new phone has one).
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Plugin.Media.Abstractions;
using SkiaSharp;

namespace DeviceProgram
{
    sealed class Camera : IMedia
    {
        static int _shots;

        static string Pictures => Application.Context.GetExternalFilesDir(Android.OS.Environment.DirectoryPictures).Path;

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            var folder = Path.Combine(Pictures, options.Directory ?? "");
            var path = Path.Combine(folder, (options.Name ?? "IMG_" + DateTime.Now.ToString("yyyyMMdd_HHmmss")) + ".jpg");
            Directory.CreateDirectory(folder);
            Draw(path, options.CompressionQuality);
            Phone.Say("camera: took a photo " + path);
            return Task.FromResult(new MediaFile(path));
        }

        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
        {
            var gallery = Path.Combine(Android.OS.Environment.ExternalStorageDirectory.Path, "DCIM", "Camera");
            Directory.CreateDirectory(gallery);
            var picture = new DirectoryInfo(gallery).GetFiles("*.jpg").OrderBy(f => f.LastWriteTimeUtc).LastOrDefault()?.FullName;
            if (picture == null) Draw(picture = Path.Combine(gallery, "IMG_0001.jpg"), 90);
            var copy = Path.Combine(Pictures, "temp", Path.GetFileName(picture));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(picture, copy, true);
            Phone.Say("gallery: picked " + Path.GetFileName(picture));
            return Task.FromResult(new MediaFile(copy));
        }

        /// <summary>A picture as the camera sees it: a sky, a house and the shot's number, saved as JPEG.</summary>
        static void Draw(string path, int quality)
        {
            var shot = Interlocked.Increment(ref _shots);
            using (var bitmap = new SKBitmap(800, 600))
            using (var canvas = new SKCanvas(bitmap))
            using (var paint = new SKPaint { IsAntialias = true })
            {
                canvas.Clear(new SKColor(135, 190, 235));
                paint.Color = new SKColor(90, 150, 70);
                canvas.DrawRect(0, 420, 800, 180, paint);
                paint.Color = new SKColor((byte)(160 + 20 * shot % 90), 60, 50);
                canvas.DrawRect(250, 250, 300, 220, paint);
                paint.Color = SKColors.White;
                paint.TextSize = 40;
                canvas.DrawText("#" + shot, 30, 60, paint);
                using (var image = SKImage.FromBitmap(bitmap))
                using (var data = image.Encode(SKEncodedImageFormat.Jpeg, quality))
                using (var file = File.Create(path))
                    data.SaveTo(file);
            }
        }
    }
}
