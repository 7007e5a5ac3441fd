using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FenbeRio.Services;
using SkiaSharp;
using Xamarin.Forms;

namespace FenbeRio.Pages.Survey.Sections.Images.Paint
{
    /// <summary>
    /// Draws strokes over an image. Strokes come in through StartStroke, ContinueStroke and
    /// EndStroke, in pixels of the image. Ok keeps the drawing as the image's Mix picture
    /// (picture with strokes) and Completed picture (strokes only), each beside its strokes as
    /// SVG path data, one stroke a line; the Original picture is never changed.
    /// </summary>
    public partial class PaintPage : ContentPage
    {
        private readonly Guid _imageId;
        private readonly IImageFileService _imageFileService;
        private readonly SKBitmap _background;
        private readonly List<SKPath> _paths = new List<SKPath>();
        private SKPath _currentPath;

        public PaintPage(Guid imageId)
        {
            InitializeComponent();

            _imageId = imageId;
            _imageFileService = DependencyService.Get<IImageFileService>();
            _background = _imageFileService.GetSkBitmapByName(imageId.ToString(), ImageFileTypeEnum.Original);

            // Strokes saved earlier are drawn again, so they can be added to.
            foreach (var line in _imageFileService.GetCompletedPaths(imageId.ToString()).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                _paths.Add(SKPath.ParseSvgPathData(line));
            }

            ShowPicture();
        }

        public void StartStroke(Point point)
        {
            _currentPath = new SKPath();
            _currentPath.MoveTo((float)point.X, (float)point.Y);
        }

        public void ContinueStroke(Point point)
        {
            _currentPath?.LineTo((float)point.X, (float)point.Y);
        }

        public void EndStroke()
        {
            if (_currentPath == null)
            {
                return;
            }
            _paths.Add(_currentPath);
            _currentPath = null;
            ShowPicture();
        }

        /// <summary>
        /// The strokes over the given background (none: transparent), as PNG.
        /// </summary>
        private byte[] Draw(SKBitmap background)
        {
            using (var bitmap = new SKBitmap(_background.Width, _background.Height))
            using (var canvas = new SKCanvas(bitmap))
            using (var paint = new SKPaint { Color = SKColors.Red, Style = SKPaintStyle.Stroke, StrokeWidth = 8, StrokeCap = SKStrokeCap.Round, StrokeJoin = SKStrokeJoin.Round, IsAntialias = true })
            {
                canvas.Clear(SKColors.Transparent);
                if (background != null)
                {
                    canvas.DrawBitmap(background, 0, 0);
                }
                foreach (var path in _paths)
                {
                    canvas.DrawPath(path, paint);
                }
                using (var image = SKImage.FromBitmap(bitmap))
                using (var data = image.Encode(SKEncodedImageFormat.Png, 100))
                {
                    return data.ToArray();
                }
            }
        }

        private void ShowPicture()
        {
            var picture = Draw(_background);
            Picture.Source = ImageSource.FromStream(() => new MemoryStream(picture));
        }

        private async void SaveAndExit(object sender, EventArgs e)
        {
            var paths = string.Join("\n", _paths.Select(x => x.ToSvgPathData()));
            _imageFileService.SavePictureToDisk(Draw(_background), _imageId.ToString(), ImageFileTypeEnum.Mix, paths);
            _imageFileService.SavePictureToDisk(Draw(null), _imageId.ToString(), ImageFileTypeEnum.Completed, paths);
            await Navigation.PopAsync();
        }

        /// <summary>
        /// Whether saved or left with back, the page tells it is closed (the menu's swipe and the
        /// images list depend on it).
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Send(this, "LeavingImageDrawing");
        }
    }
}
