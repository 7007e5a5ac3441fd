/*
 * Three connection states; the third marks being offline while a usable connection exists.
 */
namespace Qualeria.MobileBackend.ViewModels
{
    public enum OnlineState
    {
        Online,
        Offline,
        OfflineWithValidConnection
    }
}
