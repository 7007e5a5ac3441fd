/*
 * Shared font, font-size and spacing values, derived from the platform's named Label sizes and
 * computed once when each static class is first used.
 */
using Xamarin.Forms;

namespace FenbeRio.Statics
{
    public static class Fonts
    {
        public static Font SystemFontAt150PercentOfLarge = Font.SystemFontOfSize(Device.GetNamedSize(NamedSize.Large, typeof(Label))*1.5);
        public static Font SystemFontAt120PercentOfLarge = Font.SystemFontOfSize(Device.GetNamedSize(NamedSize.Large, typeof(Label))*1.2);
    }

    public static class FontSizes
    {
        /// <summary>
        /// Computed as the Small Label size times 1.1; the field below uses the Medium size times
        /// 1.1.
        /// </summary>
        public static readonly double _120PercentOfSmall = Device.GetNamedSize(NamedSize.Small, typeof(Label))*1.1;
        public static readonly double _150PercentOfLarge = Device.GetNamedSize(NamedSize.Medium, typeof(Label))*1.1;
    }

    public static class Thicknesses
    {
        public static Thickness Empty => new Thickness(0, 0, 0, 0);

        public static Thickness IosStatusBar => new Thickness(0, 20, 0, 0);
    }
}
