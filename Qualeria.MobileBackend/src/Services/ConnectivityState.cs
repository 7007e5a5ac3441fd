/*
 * Network connection kinds: none, mobile data, or Wi-Fi.
 */
namespace Qualeria.MobileBackend.Services
{
    public enum ConnectivityState
    {
        None,
        Mobile,
        WiFi
    }
}
