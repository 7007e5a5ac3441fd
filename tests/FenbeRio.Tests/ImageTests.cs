using System;
using System.IO;
using System.Linq;
using DeviceProgram;
using FenbeRio.DataModel;
using FenbeRio.Services;
using Qualeria.MobileBackend;
using Qualeria.MobileBackend.DAL;
using SkiaSharp;
using Xamarin.Forms;
using Xunit;

namespace FenbeRio.Tests
{
    /// <summary>Issue 10: a survey's images (camera, blank, drawing, main, attached, delete) and the offer templates.</summary>
    public class ImageTests
    {
        private static IRepositoryService Db => AutoFac.Resolve<IRepositoryService>();

        private static IImageFileService Files => DependencyService.Get<IImageFileService>();

        /// <summary>Signed in on a new phone, a new survey open; its images section when images.</summary>
        private static string NewSurvey(bool images = true)
        {
            TestDevice.Start(backend: true, user: "anna", password: "anna-pass", deepLink: true);
            TestDevice.Tap("Allow");
            TestDevice.Tap("Add new");
            return images ? TestDevice.Tap("Images") : TestDevice.Screen();
        }

        private static string TakePhoto()
        {
            var screen = TestDevice.Tap("Take photo");
            return screen.Contains("[Allow]") ? TestDevice.Tap("Allow") : screen;
        }

        [Fact]
        public void TakingAPhotoListsItAndKeepsItsRowAndFile()
        {
            NewSurvey();
            var screen = TakePhoto();
            Assert.Contains(TestDevice.Output, l => l.StartsWith("camera: took a photo"));
            Assert.Contains("- Attached | [Draw] | [Set as main]", screen);
            var image = Assert.Single(Db.Load<DrawingImage>());
            Assert.True(image.IsAttached);
            Assert.False(image.IsMain);
            Assert.True(Files.IsImageExistsWithPath(image.Id.ToString(), out var path));
            Assert.EndsWith("Original/" + image.Id + ".jpg", path);
        }

        [Fact]
        public void APictureFromTheLibraryIsMovedToTheOriginals()
        {
            NewSurvey();
            var screen = TestDevice.Tap("From library");
            Assert.Contains("gallery: picked IMG_0001.jpg", TestDevice.Output);
            Assert.Contains("- Attached | [Draw]", screen);
            Assert.True(Files.IsImageExistsWithPath(Assert.Single(Db.Load<DrawingImage>()).Id.ToString(), out var path));
            Assert.Empty(Directory.GetFiles(Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(path)), "temp")));
        }

        [Fact]
        public void ABlankPictureDrawnOnIsSavedAsMixAndDrawingAgainKeepsTheStrokes()
        {
            NewSurvey();
            var screen = TestDevice.Tap("Blank picture");
            Assert.Contains("page: PaintPage", screen);
            Phone.Draw(new Point(100, 100), new Point(300, 300));
            screen = TestDevice.Tap("Ok");
            Assert.Contains("- Attached | [Draw]", screen);
            Assert.True(((MasterDetailPage)Application.Current.MainPage).IsGestureEnabled);
            var id = Assert.Single(Db.Load<DrawingImage>()).Id.ToString();
            Assert.Equal(new SKColor(255, 0, 0), Files.GetSkBitmapByName(id, ImageFileTypeEnum.Mix).GetPixel(200, 200));
            Assert.Equal(SKColors.White, Files.GetSkBitmapByName(id, ImageFileTypeEnum.Original).GetPixel(200, 200));
            Assert.Equal(0, Files.GetSkBitmapByName(id, ImageFileTypeEnum.Completed).GetPixel(50, 50).Alpha);

            // Drawing on it again starts from the saved strokes.
            TestDevice.Tap("Draw");
            Phone.Draw(new Point(100, 600), new Point(300, 600));
            TestDevice.Tap("Ok");
            Assert.Equal(new[] { "M100 100L300 300", "M100 600L300 600" }, Files.GetCompletedPaths(id).Split('\n'));
            var mix = Files.GetSkBitmapByName(id, ImageFileTypeEnum.Mix);
            Assert.Equal(mix.GetPixel(200, 200), mix.GetPixel(200, 600));
        }

        [Fact]
        public void SetMainSetAttachedAndDelete()
        {
            NewSurvey();
            TakePhoto();
            TakePhoto();
            var images = Db.Load<DrawingImage>().OrderByDescending(x => x.CreationDate).ToList();
            var screen = TestDevice.Tap("Set as main", 2);
            Assert.Contains("- Attached | [Draw]", screen);
            Assert.Contains("- Main picture | Attached | [Draw]", screen);

            // One main picture a survey: the old one is no longer main.
            screen = TestDevice.Tap("Set as main", 1);
            Assert.Equal(images[0].Id, Assert.Single(Db.Load<DrawingImage>(x => x.IsMain)).Id);
            screen = TestDevice.Tap("Attach / detach", 1);
            Assert.Contains("- Main picture | [Draw]", screen);
            Assert.False(Db.Load<DrawingImage>().Single(x => x.Id == images[0].Id).IsAttached);

            screen = TestDevice.Tap("Delete", 1);
            Assert.DoesNotContain("Main picture", screen);
            Assert.Equal(images[1].Id, Assert.Single(Db.Load<DrawingImage>()).Id);
        }

        [Fact]
        public void ImagesSavedWithoutANameGetIdsOfTheirOwn()
        {
            NewSurvey(images: false);
            var survey = Db.Load<DataModel.Survey>().Single();
            var service = new ImageService();
            Assert.NotEqual(service.SaveImage(survey, false).ImageId, service.SaveImage(survey, false).ImageId);
        }

        [Fact]
        public void TheMenusTemplatePageSetsTheDefaultTemplate()
        {
            NewSurvey(images: false);
            var screen = TestDevice.Tap("Templates");
            Assert.Contains("HybridWebView \"Standardmal 1\"", screen);
            Assert.DoesNotContain("[Ok]", screen);
            screen = TestDevice.Type("Templates", "Standardmal 2");
            Assert.Contains("HybridWebView \"Standardmal 2\"", screen);
            TestDevice.Tap("Active offers");
            Assert.Equal("SmartTilbudTemplateStandard02.html", Db.Load<SystemSettings>().Single().SelectedTemplateName);
            Assert.Contains("Picker \"Templates\": Standardmal 2", TestDevice.Tap("Templates"));
        }

        [Fact]
        public void ASurveysTemplatePickerSetsItsTemplateAndAsksBeforeReplacingIt()
        {
            NewSurvey(images: false);
            TestDevice.Tap("Offer template");
            TestDevice.Type("Templates", "Standardmal 3");
            var screen = TestDevice.Tap("Ok");
            Assert.Contains("page: SurveyContainerPage", screen);
            Assert.True(Db.Load<DataModel.Survey>().Single().IsTemplateSelected);
            Assert.Contains("<title>Standardmal 3</title>", Db.Load<Template>().Single().Html);

            TestDevice.Tap("Offer template");
            screen = TestDevice.Tap("Ok");
            Assert.Contains("Change the offer template of this survey? [Ok] [Cancel]", screen);
            screen = TestDevice.Tap("Cancel");
            Assert.Contains("page: TemplatesPage", screen);
            TestDevice.Tap("Ok");
            Assert.Contains("page: SurveyContainerPage", TestDevice.Tap("Ok"));
            Assert.Contains("<title>Standardmal 1</title>", Db.Load<Template>().Single().Html);
        }
    }
}
