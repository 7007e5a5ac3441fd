/*
 * Keeps background tasks under string tags and binds their result callbacks, lead-in and cleanup
 * actions to an activity. A recreated activity can reattach to a task still running under the same
 * tag, and it can detach from tasks or drop them. Results arrive as object.
 */
using Android.App;
using System;
using System.Collections.Generic;

namespace Qualeria.DroidCommon.Utils
{
    public interface IUiAwareAsyncTaskRunner
    {
        void CreateNewTask(string tag, Activity activity, Func<object> func, Action<object> callback, Action leadIn, Action cleanup);

        bool AttachIfRunning(string tag, Activity activity, Action<object> callback, Action leadIn = null, Action cleanup = null);

        bool Contains(string tag);

        /// <summary>
        /// Drops the tasks; their results are never delivered.
        /// </summary>
        void CancelTask(IEnumerable<string> tags);

        void DetachIfRunning(IEnumerable<string> tags, bool isDestroyed);
    }
}
