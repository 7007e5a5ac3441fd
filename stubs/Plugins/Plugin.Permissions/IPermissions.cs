// Stand-in for Plugin.Permissions' IPermissions (not served by any registry): what the device
// provides.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Plugin.Permissions.Abstractions
{
    public interface IPermissions
    {
        Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission);

        Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions);

        /// <summary>
        /// False when the settings could not be opened.
        /// </summary>
        bool OpenAppSettings();
    }
}
