using System;
using Qualeria.DroidCommon.Services;

namespace FenbeRio.Droid.Services
{
    /// <summary>
    /// The app's notification icons and the screen a finished login opens.
    /// </summary>
    public class ResourceService : IResourceService
    {
        public int NotificationIcon => Resource.Drawable.notification_icon;
        public int NotificationIconError => Resource.Drawable.notification_icon_error;
        public Type StartPageActivity => typeof(MainActivity);
    }
}
