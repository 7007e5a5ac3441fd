/*
 * Runs tagged background work for an Android context and passes the result, as object, to a
 * callback. Optional lead-in and cleanup actions can be supplied. The Continue methods hook new
 * callbacks onto work already running under a tag and return a bool.
 */
using System;

namespace Qualeria.DroidCommon.Views
{
    public interface IAndroidContextAsyncTaskRunner
    {
        void RunTask(string tag, Func<object> task, Action<object> callback, Action leadIn = null, Action cleanup = null);

        bool ContinueRunningTask(string tag, Action<object> callback, Action leadIn = null, Action cleanup = null);

        void RunTaskWithProgressDialog(string tag, Func<object> task, Action<object> callback);

        bool ContinueRunningTaskWithProgressDialog(string tag, Action<object> callback);
    }
}
