namespace FenbeRio.Services
{
    public enum DeviceOrientationEnum
    {
        Landscape,
        Portrait
    }
}
