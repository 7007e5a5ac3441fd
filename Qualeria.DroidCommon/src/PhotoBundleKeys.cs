namespace Qualeria.DroidCommon
{
  public class PhotoBundleKeys
  {
    /// <summary>
    /// Extras of the picture drawing screen: the picture's path (also the edited copy's, in the result) and whether
    /// the path is a URL to load online.
    /// </summary>
    public static string ImagePath = "ImagePath";
    public static string Online = "Online";
  }
}
