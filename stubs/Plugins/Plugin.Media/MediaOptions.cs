// Stand-in for Plugin.Media's photo options (not served by any registry).
namespace Plugin.Media.Abstractions
{
    public enum PhotoSize
    {
        Medium
    }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }

        public int CompressionQuality { get; set; } = 100;
    }

    /// <summary>
    /// Directory and Name say where the device stores the photo; Name is without the extension.
    /// </summary>
    public class StoreCameraMediaOptions : PickMediaOptions
    {
        public bool SaveToAlbum { get; set; }

        public string Directory { get; set; }

        public string Name { get; set; }
    }
}
