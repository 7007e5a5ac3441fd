// Stand-in for Plugin.Permissions' Permission and PermissionStatus (not served by any registry).
namespace Plugin.Permissions.Abstractions
{
    public enum Permission
    {
        Camera,
        Storage
    }

    public enum PermissionStatus
    {
        Denied,
        Granted
    }
}
