/*
 * Stores and finds images on the device. Saved images live under the app's Personal folder, in one
 * subfolder per ImageFileTypeEnum name, as <name>.png with an optional <name>.paths text file of
 * serialized paths. Lookups try that folder first and then fall back to <name>.jpg under Original
 * in the external Pictures directory. Results come back as file paths, Forms ImageSource details
 * or SkiaSharp bitmaps, and the assembly attribute registers the class with the Forms
 * DependencyService.
 */
using System;
using System.IO;
using FenbeRio.Services;
using SkiaSharp;
using Xamarin.Forms;

[assembly: Dependency(typeof(FenbeRio.Droid.Services.ImageFileService))]
namespace FenbeRio.Droid.Services
{
    public class ImageFileService : IImageFileService
    {
        /// <summary>
        /// Encodes a new width-by-height bitmap as PNG bytes with nothing drawn on it; a width or
        /// height of zero makes CreateBitmap throw.
        /// </summary>
        public byte[] CreateBlankImage(int width, int height)
        {
            var conf = Android.Graphics.Bitmap.Config.Argb4444;
            using (var bmpBackground = Android.Graphics.Bitmap.CreateBitmap(width, height, conf))
            using (var stream = new MemoryStream())
            {
                bmpBackground.Compress(Android.Graphics.Bitmap.CompressFormat.Png, 0, stream);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Writes Personal/&lt;imageType&gt;/&lt;fileName&gt;.png and the serialized paths beside
        /// it as &lt;fileName&gt;.paths, creating the folder first; any existing files with those
        /// names are overwritten.
        /// </summary>
        public void SavePictureToDisk(byte[] imgBytes, string fileName, ImageFileTypeEnum imageType, string serializedCompletedPaths)
        {
            string folderPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), imageType.ToString());
            if (!System.IO.Directory.Exists(folderPath))
            {
                System.IO.Directory.CreateDirectory(folderPath);
            }

            string filePath = Path.Combine(folderPath, fileName + ".png");
            string filePathPaths = Path.Combine(folderPath, fileName + ".paths");

            File.WriteAllBytes(filePath, imgBytes);
            File.WriteAllText(filePathPaths, serializedCompletedPaths);

            // Nulling the parameter only drops this method's own reference; the two calls after it
            // then run the .NET and Java collectors.
            imgBytes = null;
            GC.Collect();
            Java.Lang.JavaSystem.Gc();
        }

        /// <summary>
        /// Returns null when neither the typed folder's .png nor the external Original .jpg exists;
        /// LastUpdateDate is the file's last write time in UTC.
        /// </summary>
        public ImageDetailsDto GetPictureByNameFromDisk(string backgroundFileName, ImageFileTypeEnum folderType)
        {
            var path = string.Empty;
            ImageDetailsDto imageDetails = new ImageDetailsDto();
            var wasFound = IsImageExistsWithPath(backgroundFileName, folderType, out path);
            if (!wasFound)
            {
                wasFound = IsImageExistsWithPath(backgroundFileName, out path);
            }

            if (wasFound)
            {
                imageDetails.ImageSource = ImageSource.FromFile(path);
                imageDetails.LastUpdateDate = File.GetLastWriteTimeUtc(path);
                return imageDetails;
            }

            return null;
        }

        /// <summary>
        /// Uses the same lookup as GetPictureByNameFromDisk but decodes the file with SkiaSharp; it
        /// returns null when no file is found.
        /// </summary>
        public SKBitmap GetSkBitmapByName(string fileName, ImageFileTypeEnum folderType)
        {
            SKBitmap skBitmap = null;
            var path = string.Empty;
            var wasFound = IsImageExistsWithPath(fileName, folderType, out path);
            if (!wasFound)
            {
                wasFound = IsImageExistsWithPath(fileName, out path);
            }

            if (wasFound)
            {
                skBitmap = SKBitmap.Decode(path);
            }

            return skBitmap;
        }

        /// <summary>
        /// Builds the .png path that SavePictureToDisk writes for this name and type, without
        /// checking that the file exists.
        /// </summary>
        public string CombinePath(string fileName, ImageFileTypeEnum folderType)
        {
            return Path.Combine(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), folderType.ToString()), fileName + ".png");
        }


        public string GetFolderPath(ImageFileTypeEnum folderType)
        {
            return Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), folderType.ToString());
        }

        /// <summary>
        /// Looks only in the app's external Pictures directory, under Original, for
        /// &lt;name&gt;.jpg. The Context is resolved from the Autofac container, so it must be
        /// registered there before this is called.
        /// </summary>
        public bool IsImageExistsWithPath(string backgroundFileName, out string path)
        {
            path = string.Empty;
            var folderPath = Autofac.ResolutionExtensions.Resolve<Android.Content.Context>(Qualeria.MobileBackend.AutoFac.Container).GetExternalFilesDir(Android.OS.Environment.DirectoryPictures).Path;
            var filePath = Path.Combine(Path.Combine(folderPath, "Original"), backgroundFileName + ".jpg");
            var exists = File.Exists(filePath);
            if (exists)
            {
                path = filePath;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks Personal/&lt;folderType&gt;/&lt;name&gt;.png first; path is left empty only when
        /// false is returned.
        /// </summary>
        public bool IsImageExistsWithPath(string backgroundFileName, ImageFileTypeEnum folderType, out string path)
        {
            path = string.Empty;
            // On a miss, the search falls back to the external Original folder.
            var filePath = Path.Combine(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), folderType.ToString()), backgroundFileName + ".png");
            var exists = File.Exists(filePath);
            if (exists)
            {
                path = filePath;
                return true;
            }

            return IsImageExistsWithPath(backgroundFileName, out path);
        }

        /// <summary>
        /// Deletes &lt;id&gt;.png from the folder of every ImageFileTypeEnum value. It leaves
        /// .paths files and external .jpg copies in place and ignores any delete that fails.
        /// </summary>
        public void DeleteImageFromDisk(System.Guid id)
        {
            foreach (ImageFileTypeEnum imageType in System.Enum.GetValues(typeof(ImageFileTypeEnum)))
            {
                var filePath = Path.Combine(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), imageType.ToString()), id + ".png");
                if (File.Exists(filePath))
                {
                    try
                    {
                        File.Delete(filePath);
                    }
                    catch (System.Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Reads Content/&lt;fileName&gt; from the APK assets; Assets.Open throws when no such
        /// asset exists.
        /// </summary>
        public string ReadTextFile(string fileName)
        {
            var path = Path.Combine("Content", fileName);
            var assets = Android.App.Application.Context.Assets.Open(path);
            var resultText = string.Empty;
            using (StreamReader sr = new StreamReader(assets))
            {
                resultText = sr.ReadToEnd();
            }

            return resultText;
        }

        /// <summary>
        /// Reads &lt;fileName&gt;.paths from the Completed folder, which SavePictureToDisk writes
        /// when given that type. It returns an empty string when the file is absent and creates the
        /// folder as a side effect.
        /// </summary>
        public string GetCompletedPaths(string fileName)
        {
            var content = string.Empty;
            var path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), ImageFileTypeEnum.Completed.ToString());
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }

            var filePathPaths = Path.Combine(path, fileName + ".paths");
            if (System.IO.File.Exists(filePathPaths))
            {
                content = System.IO.File.ReadAllText(filePathPaths);
            }

            return content;
        }
    }
}
