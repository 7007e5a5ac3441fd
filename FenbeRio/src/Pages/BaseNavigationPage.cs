/*
 * Navigation page wrapper that gives each wrapped page the same bar colours: a palette background
 * and white text.
 */
using FenbeRio.Statics;
using Xamarin.Forms;

namespace FenbeRio.Pages
{
    public class BaseNavigationPage : NavigationPage
    {
        public BaseNavigationPage(Page page) : base(page)
        {
            BarBackgroundColor = Palette.Befaring1;
            BarTextColor = Color.FromHex("ffffff");
        }
    }
}
