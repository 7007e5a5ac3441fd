using Xamarin.Forms;

namespace FenbeRio.Statics
{
    /// <summary>
    /// The app's colours.
    /// </summary>
    public static class Palette
    {
        public static readonly Color Befaring1 = Color.FromHex("2b5797");
    }
}
