// Stand-in for Plugin.Permissions on a device that grants no permission (not served by any
// registry): every check and request answers Denied, and there are no settings to open.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions
{
    internal class NoPermissions : IPermissions
    {
        public static readonly NoPermissions Instance = new NoPermissions();

        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission)
        {
            return Task.FromResult(PermissionStatus.Denied);
        }

        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            return Task.FromResult(permissions.Distinct().ToDictionary(x => x, x => PermissionStatus.Denied));
        }

        public bool OpenAppSettings()
        {
            return false;
        }
    }
}
