// Stand-in for Plugin.Permissions' CrossPermissions (not served by any registry). Permissions
// are the device's: the device stand-in sets Current to the prompt it provides. Until it does,
// every permission is denied, as on a device that grants none.
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        private static IPermissions _current;

        public static IPermissions Current
        {
            get { return _current ?? NoPermissions.Instance; }
            set { _current = value; }
        }
    }
}
