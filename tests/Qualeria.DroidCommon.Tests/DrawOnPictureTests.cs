using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Qualeria.DroidCommon.Views.Drawing;
using SkiaSharp;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Qualeria.DroidCommon.Tests
{
    /// <summary>A caller of the library: hands DrawOnPictureActivity the picture it was started with and keeps the answer.</summary>
    [Activity]
    public class PictureCaller : Activity
    {
        public static Result Code;
        public static string EditedPath;
        public static bool SaveFailed;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var path = Intent.GetStringExtra(PhotoBundleKeys.ImagePath);
            StartActivityForResult(new Intent(this, typeof(DrawOnPictureActivity)).PutExtra(PhotoBundleKeys.ImagePath, path)
                .PutExtra(PhotoBundleKeys.Online, Intent.GetBooleanExtra(PhotoBundleKeys.Online, false)), 1);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            Code = resultCode;
            EditedPath = data?.GetStringExtra(PhotoBundleKeys.ImagePath);
            SaveFailed = data?.GetBooleanExtra("save_failed", false) ?? false;
        }
    }

    public class DrawOnPictureTests
    {
        /// <summary>A fresh device in its own folder, running this assembly as the app; gives its external storage folder.</summary>
        public static string StartDevice()
        {
            AndroidDevice.Home = Path.Combine(Path.GetTempPath(), "droidcommon-tests", Guid.NewGuid().ToString("N"));
            AndroidDevice.Launch(typeof(DrawOnPictureTests).Assembly);
            return Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
        }

        public static string Jpeg(string folder, string name, int width, int height)
        {
            var path = Path.Combine(folder, name);
            using (var bitmap = new SKBitmap(width, height))
            {
                bitmap.Erase(SKColors.White);
                File.WriteAllBytes(path, bitmap.Encode(SKEncodedImageFormat.Jpeg, 90).ToArray());
            }
            return path;
        }

        [Fact]
        public void A_stroke_is_saved_as_an_edited_copy_and_answered_to_the_caller()
        {
            var picture = Jpeg(StartDevice(), "photo.jpg", 800, 600);
            AndroidDevice.Start(new Intent(AndroidDevice.App, typeof(PictureCaller)).PutExtra(PhotoBundleKeys.ImagePath, picture));
            Assert.True(AndroidDevice.WaitUntil(() => AndroidDevice.Views().Any(v => v.View is DrawOnPictureActivity.DrawingView)));
            var canvas = AndroidDevice.Views().First(v => v.View is DrawOnPictureActivity.DrawingView).View;

            AndroidDevice.Touch(canvas, MotionEventActions.Down, 200, 900);
            AndroidDevice.Touch(canvas, MotionEventActions.Move, 600, 900);
            AndroidDevice.Touch(canvas, MotionEventActions.Move, 900, 900);
            AndroidDevice.Touch(canvas, MotionEventActions.Up, 900, 900);
            AndroidDevice.Tap("draw_save");

            Assert.Equal(Result.Ok, PictureCaller.Code);
            Assert.Equal(Path.Combine(Path.GetDirectoryName(picture), "photoedited.jpg"), PictureCaller.EditedPath);
            using (var saved = SKBitmap.Decode(PictureCaller.EditedPath))
                Assert.True(saved.Pixels.Count(p => p.Red > 200 && p.Green < 80 && p.Blue < 80) > 1000);
        }

        [Fact]
        public void Saving_an_online_picture_answers_a_failed_save()
        {
            var picture = File.ReadAllBytes(Jpeg(StartDevice(), "photo.jpg", 800, 600));
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            var port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            using var web = new HttpListener { Prefixes = { "http://127.0.0.1:" + port + "/" } };
            web.Start();
            web.GetContextAsync().ContinueWith(t => { t.Result.Response.OutputStream.Write(picture); t.Result.Response.Close(); });
            AndroidDevice.Start(new Intent(AndroidDevice.App, typeof(PictureCaller)).PutExtra(PhotoBundleKeys.ImagePath, "http://127.0.0.1:" + port + "/photo.jpg").PutExtra(PhotoBundleKeys.Online, true));
            Assert.True(AndroidDevice.WaitUntil(() => AndroidDevice.Views().Any(v => v.View is DrawOnPictureActivity.DrawingView)));
            AndroidDevice.Tap("draw_save");

            Assert.Equal((Result.Canceled, true), (PictureCaller.Code, PictureCaller.SaveFailed));
        }

        [Fact]
        public void Clear_or_save_tapped_before_the_picture_has_loaded_does_nothing()
        {
            var picture = Jpeg(StartDevice(), "photo.jpg", 800, 600);
            var intent = new Intent(AndroidDevice.App, typeof(DrawOnPictureActivity)).PutExtra(PhotoBundleKeys.ImagePath, picture);
            // Tapped in the same turn of the UI thread as the start, before the picture is loaded.
            AndroidDevice.RunOnUiThread(() => { AndroidDevice.Start(intent); AndroidDevice.Tap("draw_save"); AndroidDevice.Tap("draw_clear"); });
            Assert.True(AndroidDevice.WaitUntil(() => AndroidDevice.Views().Any(v => v.View is DrawOnPictureActivity.DrawingView)));
        }

    }
}
