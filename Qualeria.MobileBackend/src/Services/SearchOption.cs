/*
 * Two directory search scopes: the top directory only, or all nested directories.
 */
namespace Qualeria.MobileBackend.Services
{
    public enum SearchOption
    {
        TopDirectoryOnly,
        AllDirectories
    }
}
