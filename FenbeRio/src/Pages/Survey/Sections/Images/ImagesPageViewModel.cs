/*
 * Backs a survey's image list: it loads the survey by id, builds list items from the repository's
 * DrawingImage records and the picture files on disk, and offers three ways to add an image (blank
 * canvas, photo library, camera). Each add path stores a file under a new Guid, records it against
 * CurrentSurvey through ImageService.SaveImage, then tells the page through MessagingCenter,
 * either "GoToImageDrawing" with the id or "RefreshPictures". IsBusy makes every command return at
 * once while another is running, and IsTakingPicture is raised alongside it. The constructor sets
 * CurrentSurvey, which Load, the commands and SetImageAsMain all read.
 */
using Autofac;
using Qualeria.MobileBackend;
using FenbeRio.DataModel;
using FenbeRio.Services;
using FenbeRio.ViewModels;
using MvvmHelpers;
using PCLStorage;
using Plugin.Media;
using Plugin.Media.Abstractions;
using SkiaSharp;
using System;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace FenbeRio.Pages.Survey.Sections.Images
{
    public class ImagesPageViewModel : BaseViewModel
    {
        private DataModel.Survey _currentSurvey;
        public DataModel.Survey CurrentSurvey
        {
            get { return _currentSurvey; }
            set
            {
                if (Equals(_currentSurvey, value))
                {
                    return;
                }
                _currentSurvey = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Load clears and refills this same instance rather than assigning a new one, so views
        /// bound to it see the changes through collection notifications.
        /// </summary>
        private ObservableRangeCollection<ImageItemModel> _images;
        public ObservableRangeCollection<ImageItemModel> Images
        {
            get { return _images; }
            set
            {
                if (Equals(_images, value))
                {
                    return;
                }
                _images = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// ImageService and TakePhotoService come from the Autofac container, and IImageFileService
        /// from the Xamarin.Forms DependencyService, so each platform supplies its own file access.
        /// </summary>
        private readonly ImageService _imageService;
        private readonly IImageFileService _imageFileService;
        private readonly TakePhotoService _takePhotoService;

        public ImagesPageViewModel(Guid currentSurveyId)
        {
            _imageService = Qualeria.MobileBackend.AutoFac.Container.Resolve<ImageService>();
            _takePhotoService = Qualeria.MobileBackend.AutoFac.Container.Resolve<TakePhotoService>();
            _imageFileService = DependencyService.Get<IImageFileService>();

            Images = new ObservableRangeCollection<ImageItemModel>();
            // The survey is looked up once here by Id, and later calls read CurrentSurvey.Id from
            // this object.
            CurrentSurvey = RepositoryService.Get<DataModel.Survey>(x => x.Id == currentSurveyId);
        }

        public ICommand OnImageTap
        {
            get
            {
                // The getter builds a new Command on each read. The parameter is cast to
                // ImageItemModel, so any other type throws InvalidCastException. Only
                // IsTakingPicture is raised here, and IsBusy keeps its current value.
                return new Command((object param) =>
                {
                    if (IsBusy)
                    {
                        return;
                    }
                    IsTakingPicture = true;
                    var selectedImage = (ImageItemModel)param;
                    MessagingCenter.Send(this, "GoToImageDrawing", selectedImage.ImageId);
                });
            }
        }

        public ICommand StartBlankCommand
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsBusy)
                    {
                        return;
                    }
                    IsBusy = true;
                    Guid imageId = Guid.NewGuid();
                    // At 1600 by 1200 pixels with four bytes each, the canvas holds 1,920,000
                    // pixels, or 7,680,000 bytes in memory. Erase fills it with opaque white
                    // before it is saved as the Original file.
                    SKBitmap newImage = new SKBitmap(new SKImageInfo(1600, 1200, SKColorType.Rgba8888));
                    newImage.Erase(new SKColor(255, 255, 255));
                    await _imageService.SaveImageToFile(newImage, imageId, ImageFileTypeEnum.Original);
                    // Disposal waits for the awaited save, so the bitmap's native pixel buffer is
                    // freed only after the file is written.
                    newImage.Dispose();
                    _imageService.SaveImage(CurrentSurvey, false, imageId);
                    MessagingCenter.Send(this, "GoToImageDrawing", imageId);
                });
            }

        }

        public ICommand PickupFromLibraryCommand
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsBusy)
                    {
                        return;
                    }
                    IsBusy = true;
                    IsTakingPicture = true;
                    // The media plugin resizes the picked photo to Medium at quality 90. A null
                    // result means nothing was picked, so both flags are reset and no record is
                    // made.
                    var file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                    {
                        PhotoSize = PhotoSize.Medium,
                        CompressionQuality = 90
                    });
                    if (file == null)
                    {
                        IsTakingPicture = false;
                        IsBusy = false;
                        return;
                    }

                    // The picked file's folder is cut at the last slash. For example,
                    // "a/b/Temp/p.jpg" gives "a/b/Temp", and the target becomes
                    // "a/b/Temp/../Original", a sibling folder named Original.
                    string folderPath = file.Path.Substring(0, file.Path.LastIndexOf("/", StringComparison.Ordinal));
                    Guid newName = Guid.NewGuid();
                    IFolder pictureFolder = await FileSystem.Current.GetFolderFromPathAsync(folderPath + "/../Original");
                    // When the lookup yields null, the folder is created through LocalStorage.
                    // OpenIfExists reuses a folder of that name if one is already there.
                    if (pictureFolder == null)
                    {
                        pictureFolder = await FileSystem.Current.LocalStorage.CreateFolderAsync(folderPath + "/../Original", CreationCollisionOption.OpenIfExists);
                    }

                    IFile systemFile = await FileSystem.Current.GetFileFromPathAsync(file.Path);
                    // The extension keeps its dot, so for "p.jpg" the new file is named
                    // "<guid>.jpg". That lets Load find it by the record Id.
                    var extension = systemFile.Path.Substring(file.Path.LastIndexOf(".", StringComparison.Ordinal));
                    string filename = newName + extension;
                    string savePath = pictureFolder.Path + "/" + filename;
                    // The file is moved, not copied, so it no longer exists at the picked path. A
                    // file of the same name in Original is overwritten.
                    await systemFile.MoveAsync(savePath, NameCollisionOption.ReplaceExisting);
                    _imageService.SaveImage(CurrentSurvey, false, newName);
                    MessagingCenter.Send<ImagesPageViewModel>(this, "RefreshPictures");
                    IsTakingPicture = false;
                });
            }
        }

        public ICommand CameraCommand
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsBusy)
                    {
                        return;
                    }
                    IsTakingPicture = true;
                    IsBusy = true;
                    // TakePhoto returns Guid.Empty when no photo was stored. Only in that case is
                    // IsBusy cleared here; after a success it stays set until Load clears it.
                    var newImageId = await _takePhotoService.TakePhoto();
                    if (newImageId != Guid.Empty)
                    {
                        _imageService.SaveImage(CurrentSurvey, false, newImageId);
                        MessagingCenter.Send<ImagesPageViewModel>(this, "RefreshPictures");
                    }
                    else
                    {
                        IsBusy = false;
                    }
                    IsTakingPicture = false;
                });
            }
        }

        private bool _isTakingPicture;
        public bool IsTakingPicture
        {
            get { return _isTakingPicture; }
            set
            {
                if (_isTakingPicture == value)
                {
                    return;
                }
                _isTakingPicture = value;
                OnPropertyChanged();
            }
        }

        public void Load()
        {
            // The rebuild is posted to the main thread because it changes Images, which the UI is
            // bound to. The IsBusy reset below runs as soon as the work is posted, not after the
            // list is rebuilt.
            Device.BeginInvokeOnMainThread(() =>
            {
                System.Collections.Generic.List<DrawingImage> currentFolder = RepositoryService.Load<DrawingImage>(x => x.SurveyId == CurrentSurvey.Id);
                // With no records, the method returns before Images.Clear, so any items already
                // shown stay in the list.
                if (!currentFolder.Any())
                {
                    IsBusy = false;
                    return;
                }

                Images.Clear();

                // Records are listed newest first by CreationDate.
                foreach (var drawingImage in currentFolder.OrderByDescending(x => x.CreationDate))
                {
                    var imageItemModel = new ImageItemModel
                    {
                        ImageId = drawingImage.Id,
                        Description = drawingImage.Description,
                        IsMain = drawingImage.IsMain,
                        IsAttached = drawingImage.IsAttached
                    };

                    // The drawn-over "Mix" file is preferred, with the Original file as the
                    // fallback. A record with neither file on disk gets no Source and is left out
                    // of the list.
                    ImageDetailsDto imgDto = _imageFileService.GetPictureByNameFromDisk(drawingImage.Id.ToString(), ImageFileTypeEnum.Mix);
                    if (imgDto != null)
                    {
                        imageItemModel.Source = imgDto.ImageSource;
                        imageItemModel.LastUpdateDate = imgDto.LastUpdateDate;
                    }
                    else
                    {
                        imgDto = _imageFileService.GetPictureByNameFromDisk(drawingImage.Id.ToString(), ImageFileTypeEnum.Original);
                        if (imgDto != null)
                        {
                            imageItemModel.Source = imgDto.ImageSource;
                            imageItemModel.LastUpdateDate = imgDto.LastUpdateDate;
                        }
                    }

                    if (imageItemModel.Source != null)
                    {
                        Images.Add(imageItemModel);
                    }
                }
            });

            IsBusy = false;
        }

        public void DeleteImage(Guid id)
        {
            // First throws InvalidOperationException when Images has no item with this id. In that
            // case nothing on disk or in the repository has been touched yet.
            ImageItemModel image = Images.First(x => x.ImageId == id);
            // The files are deleted before the record, and the list item is removed last.
            _imageFileService.DeleteImageFromDisk(id);

            DrawingImage drawingImage = RepositoryService.Load<DrawingImage>(x => x.Id == id).FirstOrDefault();
            RepositoryService.Delete<DrawingImage>(drawingImage.Id);

            Images.Remove(image);
        }

        public void SetImageAsMain(Guid id)
        {
            // The survey's current main record is cleared first. If id is already the main image,
            // it is cleared and then set again, so it ends as main. Only the stored records
            // change, and the IsMain values in Images stay as they were until Load runs again.
            DrawingImage oldMainImage = RepositoryService.Load<DrawingImage>(x => x.IsMain && x.SurveyId == CurrentSurvey.Id).FirstOrDefault();
            if (oldMainImage != null)
            {
                oldMainImage.IsMain = false;
                RepositoryService.AddOrUpdate(oldMainImage);
            }

            DrawingImage drawingImage = RepositoryService.Load<DrawingImage>(x => x.Id == id).FirstOrDefault();
            if (drawingImage != null)
            {
                drawingImage.IsMain = true;
                RepositoryService.AddOrUpdate(drawingImage);
            }
        }

        public void SetImageIsAttached(Guid id)
        {
            DrawingImage drawingImage = RepositoryService.Load<DrawingImage>(x => x.Id == id).FirstOrDefault();
            if (drawingImage != null)
            {
                // Each call flips the stored flag. An unknown id changes nothing, and the matching
                // item in Images keeps its old IsAttached until the list is reloaded.
                drawingImage.IsAttached = !drawingImage.IsAttached;
                RepositoryService.AddOrUpdate(drawingImage);
            }
        }
    }
}
