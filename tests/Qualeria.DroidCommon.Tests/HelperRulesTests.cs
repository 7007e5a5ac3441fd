using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Qualeria.DroidCommon.Adapters;
using Qualeria.DroidCommon.Utils.Picture;
using SkiaSharp;
using Xunit;
using FileObject = Qualeria.MobileBackend.Services.FileUploadService.FileObject;
using Uri = Android.Net.Uri;

namespace Qualeria.DroidCommon.Tests
{
    [Activity]
    public class PhotoListHost : FragmentActivity
    {
        public RecyclerView List;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            List = new RecyclerView(this);
            List.SetLayoutManager(new LinearLayoutManager(this));
            SetContentView(List);
        }
    }

    public class HelperRulesTests
    {
        [Fact]
        public void Filter_compressor_and_photo_grid_follow_their_rules()
        {
            var folder = DrawOnPictureTests.StartDevice();
            AndroidDevice.Start(new Android.Content.Intent(AndroidDevice.App, typeof(PhotoListHost)));
            var host = (PhotoListHost)AndroidDevice.TopActivity;

            // A query with a space matches inside the text; an empty one brings every item back.
            var places = new[] { "Tenjar Havyva Farvatn Silam kirkjugarður, Føroyar", "Fage", "Oslo" }.Select(p => new Java.Lang.String(p)).ToArray();
            var filtered = new FilterWithSpaceAdapter<Java.Lang.String>(host, Resource.Layout.account_picker_list_item, Resource.Id.account_text, places);
            filtered.Filter.InvokeFilter("yva fa");
            AndroidDevice.WaitForIdle();
            Assert.Equal(new[] { places[0] }, Enumerable.Range(0, filtered.Count).Select(filtered.GetItem));
            filtered.Filter.InvokeFilter("");
            AndroidDevice.WaitForIdle();
            Assert.Equal(3, filtered.Count);

            // The longer side is brought down to 1080 keeping the aspect; a smaller picture keeps its size.
            foreach (var (name, width, height, outWidth, outHeight) in new[] { ("wide.jpg", 2000, 1500, 1080, 810), ("tall.jpg", 1500, 2000, 810, 1080), ("small.jpg", 500, 400, 500, 400) })
            {
                var output = Path.Combine(folder, "out-" + name);
                ImagesCompressor.CompressFile(Uri.Parse("file://" + DrawOnPictureTests.Jpeg(folder, name, width, height)), output, host);
                using (var result = SKBitmap.Decode(output)) Assert.Equal((outWidth, outHeight), (result.Width, result.Height));
            }

            // Two photos are followed by the camera and gallery tiles, each raising its own click; edit mode drops the tiles.
            var photos = new List<FileObject> { new FileObject { Filename = Path.Combine(folder, "wide.jpg"), Title = "A" }, new FileObject { Filename = Path.Combine(folder, "small.jpg"), Title = "B" } };
            var adapter = new PhotoAdapter(new WeakReference<FragmentActivity>(host), photos);
            var clicks = new List<string>();
            adapter.PhotoClick += (s, i) => clicks.Add("photo " + i);
            adapter.CameraClick += (s, i) => clicks.Add("camera " + i);
            adapter.GalleryClick += (s, i) => clicks.Add("gallery " + i);
            AndroidDevice.RunOnUiThread(() => host.List.SetAdapter(adapter));
            for (var i = 0; i < 4; i++) AndroidDevice.Click(AndroidDevice.RunOnUiThread(() => host.List.GetChildAt(i)));
            Assert.Equal(new[] { "photo 0", "photo 1", "camera 2", "gallery 3" }, clicks);
            AndroidDevice.RunOnUiThread(() => { adapter.EditMode = true; adapter.NotifyDataSetChanged(); });
            Assert.Equal(2, AndroidDevice.RunOnUiThread(() => host.List.ChildCount));
        }
    }
}
