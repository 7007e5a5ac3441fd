namespace FenbeRio.Services
{
    /// <summary>
    /// Each name is also the folder its image files are kept in.
    /// </summary>
    public enum ImageFileTypeEnum
    {
        Original,
        Mix,
        Completed
    }
}
