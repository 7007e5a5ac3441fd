/*
 * Reports whether any activity can take an intent, counting only activities that match the default
 * category, which StartActivity requires.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;

namespace Qualeria.DroidCommon.Utils
{
    public static class ActivityExt
    {
        public static bool IsCallable(this Activity activity, Intent intent)
        {
            IList<ResolveInfo> list = activity.PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly);
            return list.Count > 0;
        }
    }
}
