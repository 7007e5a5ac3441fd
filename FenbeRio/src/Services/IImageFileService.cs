using System;
using SkiaSharp;

namespace FenbeRio.Services
{
    /// <summary>
    /// The device's image files, by image type folder; given by the platform.
    /// </summary>
    public interface IImageFileService
    {
        byte[] CreateBlankImage(int width, int height);

        void SavePictureToDisk(byte[] imgBytes, string fileName, ImageFileTypeEnum imageType, string serializedCompletedPaths);

        /// <summary>
        /// Null when no such image exists.
        /// </summary>
        ImageDetailsDto GetPictureByNameFromDisk(string backgroundFileName, ImageFileTypeEnum folderType);

        SKBitmap GetSkBitmapByName(string fileName, ImageFileTypeEnum folderType);

        /// <summary>
        /// The path the image file has or would have; a '/'-separated path.
        /// </summary>
        string CombinePath(string fileName, ImageFileTypeEnum folderType);

        string GetFolderPath(ImageFileTypeEnum folderType);

        bool IsImageExistsWithPath(string backgroundFileName, out string path);

        bool IsImageExistsWithPath(string backgroundFileName, ImageFileTypeEnum folderType, out string path);

        void DeleteImageFromDisk(Guid id);

        string ReadTextFile(string fileName);

        string GetCompletedPaths(string fileName);
    }
}
