/*
 * Records survey images as DrawingImage rows and writes bitmaps to local storage as PNG files. The
 * two halves are linked by a Guid: the ImageId that SaveImage returns is the name SaveImageToFile
 * writes under. The platform file helper comes from the Xamarin DependencyService. The repository
 * is taken from the shared Autofac container on each save.
 */
using Autofac;
using FenbeRio.DataModel;
using FenbeRio.Pages.Survey.Sections.Images;
using Qualeria.MobileBackend.DAL;
using PCLStorage;
using SkiaSharp;
using System;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FenbeRio.Services
{
    public class ImageService
    {
        private readonly IImageFileService _imageFileService;

        public ImageService()
        {
            _imageFileService = DependencyService.Get<IImageFileService>();
        }

        public ImageItemModel SaveImage(Survey currentSurvey, bool isMain, Guid imageName = default)
        {
            var repositoryService = Qualeria.MobileBackend.AutoFac.Container.Resolve<IRepositoryService>();

            if (isMain)
            {
                // Only the first main image found for this survey is demoted. Its file on disk is
                // deleted, but its row stays, with IsMain set to false.
                var oppositeModelMain = repositoryService
                    .Load<DrawingImage>(x => x.IsMain && x.SurveyId == currentSurvey.Id)
                    .FirstOrDefault();

                if (oppositeModelMain != null)
                {
                    _imageFileService.DeleteImageFromDisk(oppositeModelMain.Id);
                    oppositeModelMain.IsMain = false;
                    repositoryService.AddOrUpdate(oppositeModelMain);
                }
                
            }

            // An omitted or empty Guid gets a fresh one. A caller that already has a Guid, for
            // example one it wrote a file under, passes it so the row gets that Id.
            Guid newImageName = imageName == Guid.Empty ? Guid.NewGuid() : imageName;
            var dagsordenItem = new DrawingImage
            {
                Id = newImageName,
                Survey = currentSurvey,
                SurveyId = currentSurvey.Id,
                IsMain = isMain,
                IsAttached = true,
                CreationDate = DateTime.Now
            };

            repositoryService.AddNew(dagsordenItem);

            return new ImageItemModel
            {
                ImageId = newImageName,
                IsAttached = dagsordenItem.IsAttached,
                IsMain = dagsordenItem.IsMain
            };
        }

        /// <summary>
        /// imageFileType is passed to CombinePath with the Guid to build the target path; it
        /// defaults to Original.
        /// </summary>
        public async Task SaveImageToFile(SKBitmap bitmap, Guid imageName, ImageFileTypeEnum imageFileType = ImageFileTypeEnum.Original)
        {
            var filePath = _imageFileService.CombinePath(imageName.ToString(), imageFileType);

            // retrieve the file
            var file = await FileSystem.Current.GetFileFromPathAsync(filePath);

            // does not exist
            if (file == null)
            {
                // The folder is everything before the last '/'. For example, a/b/c.png gives a/b.
                var folderPath = filePath.Substring(0, filePath.LastIndexOf("/", StringComparison.Ordinal));
                var folder = await FileSystem.Current.GetFolderFromPathAsync(folderPath);

                // create folder if doesn't exist
                if (folder == null)
                {
                    folder = await FileSystem.Current.LocalStorage.CreateFolderAsync(folderPath, CreationCollisionOption.OpenIfExists);
                }

                // create file
                file = await folder.CreateFileAsync(imageName + ".png", CreationCollisionOption.ReplaceExisting);
            }

            // write to file
            using (var writeStream = await file.OpenAsync(PCLStorage.FileAccess.ReadAndWrite))
            using (var image = SKImage.FromBitmap(bitmap))
            using (var data = image.Encode(SKEncodedImageFormat.Png, 95))
            {
                // The whole bitmap is encoded as PNG and written over the existing or newly
                // created file, which is cut to the new length.
                writeStream.SetLength(0);
                data.SaveTo(writeStream);
            }
            
        }
    }
}
