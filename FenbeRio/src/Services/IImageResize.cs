namespace FenbeRio.Services
{
    public interface IImageResize
    {
        /// <summary>
        /// The image at filePath scaled to the screen, as PNG bytes.
        /// </summary>
        byte[] ResizeImage(string filePath);
    }
}
