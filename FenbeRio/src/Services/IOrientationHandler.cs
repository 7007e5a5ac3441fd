using Xamarin.Forms;

namespace FenbeRio.Services
{
    public interface IOrientationHandler
    {
        void ForceLandscape();

        void ForcePortrait();

        void UnforceOrientation();

        DeviceOrientationEnum GetOrientation();

        /// <summary>
        /// The display's rotation in degrees: 0, 90, 180 or 270.
        /// </summary>
        int GetRotation();

        Size GetScreenSize();

        float GetDensity();
    }
}
