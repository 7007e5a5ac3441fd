// Stand-in for FormsPlugin.Iconize's IconImage (not served by any registry): an image that shows
// an icon font glyph. Only the type is used so far.
using Xamarin.Forms;

namespace FormsPlugin.Iconize
{
    public class IconImage : Image
    {
    }
}
