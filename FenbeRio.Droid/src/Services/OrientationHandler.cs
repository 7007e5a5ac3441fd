/*
 * Locks or releases the current activity's orientation and reports the display's rotation, pixel
 * size and density. Locking and sizes go through the activity held by Xamarin.Forms.Forms.Context,
 * while rotation is read from the window manager's default display.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using FenbeRio.Services;

namespace FenbeRio.Droid.Services
{
    public class OrientationHandler : IOrientationHandler
    {
        /// <summary>
        /// Forms.Context must be an Activity here, because any other Context makes the cast throw.
        /// </summary>
        private Activity GetActivity()
        {
            return (Activity)Xamarin.Forms.Forms.Context;
        }

        public void ForceLandscape()
        {
            GetActivity().RequestedOrientation = ScreenOrientation.Landscape;
        }

        public void ForcePortrait()
        {
            GetActivity().RequestedOrientation = ScreenOrientation.Portrait;
        }

        public void UnforceOrientation()
        {
            // Unspecified hands the orientation choice back to the system.
            GetActivity().RequestedOrientation = ScreenOrientation.Unspecified;
        }

        /// <summary>
        /// Rotation is measured from the display's natural orientation, so 90 or 270 means
        /// Landscape only on devices whose natural orientation is portrait.
        /// </summary>
        public DeviceOrientationEnum GetOrientation()
        {
            var rotation = Android.App.Application.Context.GetSystemService(Context.WindowService).JavaCast<IWindowManager>().DefaultDisplay.Rotation;
            if (rotation == SurfaceOrientation.Rotation90 || rotation == SurfaceOrientation.Rotation270)
            {
                return DeviceOrientationEnum.Landscape;
            }
            return DeviceOrientationEnum.Portrait;
        }

        /// <summary>
        /// Maps the display rotation to degrees: Rotation0 gives 0, and the other three give 90,
        /// 180 or 270.
        /// </summary>
        public int GetRotation()
        {
            var rotation = Android.App.Application.Context.GetSystemService(Context.WindowService).JavaCast<IWindowManager>().DefaultDisplay.Rotation;
            int rot = 0;

            if (rotation == SurfaceOrientation.Rotation90)
            {
                rot = 90;
            }
            else if (rotation == SurfaceOrientation.Rotation180)
            {
                rot = 180;
            }
            else if (rotation == SurfaceOrientation.Rotation270)
            {
                rot = 270;
            }

            return rot;
        }

        /// <summary>
        /// Returns the size in pixels for the current orientation, so width and height swap when
        /// the device turns; ImageResizer sizes images from this.
        /// </summary>
        public Xamarin.Forms.Size GetScreenSize()
        {
            return new Xamarin.Forms.Size()
            {
                Width = GetActivity().Resources.DisplayMetrics.WidthPixels,
                Height = GetActivity().Resources.DisplayMetrics.HeightPixels
            };
        }

        /// <summary>
        /// This is the dp-to-pixel factor; for example, 2.0 means one dp covers two pixels.
        /// </summary>
        public float GetDensity()
        {
            return GetActivity().Resources.DisplayMetrics.Density;
        }
    }
}
