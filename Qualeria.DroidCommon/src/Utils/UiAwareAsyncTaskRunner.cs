using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Util;

namespace Qualeria.DroidCommon.Utils
{
    /// <summary>
    /// Runs each tagged function on a background thread and hands its result (or its exception) to the callback of
    /// the activity attached last, on that activity's UI thread. While no activity is attached, a finished result
    /// waits for the next one to attach.
    /// </summary>
    public class UiAwareAsyncTaskRunner : IUiAwareAsyncTaskRunner
    {
        private readonly Dictionary<string, TaskEntry> _tasks = new Dictionary<string, TaskEntry>();

        private class TaskEntry
        {
            public Activity Activity;
            public Action<object> Callback;
            public Action Cleanup;
            public bool Done;
            public object Result;
        }

        public bool Contains(string tag)
        {
            lock (_tasks) return _tasks.ContainsKey(tag);
        }

        /// <summary>
        /// A new task with the same tag replaces a running one, whose result is then dropped.
        /// </summary>
        public void CreateNewTask(string tag, Activity activity, Func<object> func, Action<object> callback, Action leadIn, Action cleanup)
        {
            var entry = new TaskEntry { Activity = activity, Callback = callback, Cleanup = cleanup };
            lock (_tasks) _tasks[tag] = entry;
            leadIn?.Invoke();
            Task.Run(func).ContinueWith(task =>
            {
                if (task.IsFaulted) Log.Error("UiAwareAsyncTaskRunner", "Task " + tag + " failed: " + task.Exception.GetBaseException());
                lock (_tasks)
                {
                    if (!_tasks.TryGetValue(tag, out var current) || current != entry) return;
                    entry.Result = task.IsFaulted ? task.Exception.GetBaseException() : task.Result;
                    entry.Done = true;
                }
                Deliver(tag, entry);
            });
        }

        public bool AttachIfRunning(string tag, Activity activity, Action<object> callback, Action leadIn = null, Action cleanup = null)
        {
            TaskEntry entry;
            bool done;
            lock (_tasks)
            {
                if (!_tasks.TryGetValue(tag, out entry)) return false;
                entry.Activity = activity;
                entry.Callback = callback;
                entry.Cleanup = cleanup;
                done = entry.Done;
            }
            if (done) Deliver(tag, entry);
            else leadIn?.Invoke();
            return true;
        }

        /// <summary>
        /// An activity going away for good cancels its tasks; one that comes back lets them run on and reattaches.
        /// </summary>
        public void DetachIfRunning(IEnumerable<string> tags, bool isDestroyed)
        {
            if (isDestroyed)
            {
                CancelTask(tags);
                return;
            }
            var cleanups = new List<Action>();
            lock (_tasks)
            {
                foreach (var tag in tags)
                {
                    if (!_tasks.TryGetValue(tag, out var entry)) continue;
                    if (entry.Cleanup != null) cleanups.Add(entry.Cleanup);
                    entry.Activity = null;
                    entry.Callback = null;
                    entry.Cleanup = null;
                }
            }
            cleanups.ForEach(c => c());
        }

        public void CancelTask(IEnumerable<string> tags)
        {
            var cleanups = new List<Action>();
            lock (_tasks)
            {
                foreach (var tag in tags)
                {
                    if (!_tasks.TryGetValue(tag, out var entry)) continue;
                    _tasks.Remove(tag);
                    if (!entry.Done && entry.Cleanup != null) cleanups.Add(entry.Cleanup);
                }
            }
            cleanups.ForEach(c => c());
        }

        /// <summary>
        /// Delivers once: the entry leaves the list on the UI thread, only if it is still attached to that activity.
        /// </summary>
        private void Deliver(string tag, TaskEntry entry)
        {
            var activity = entry.Activity;
            activity?.RunOnUiThread(() =>
            {
                lock (_tasks)
                {
                    if (!_tasks.TryGetValue(tag, out var current) || current != entry || entry.Activity != activity) return;
                    _tasks.Remove(tag);
                }
                entry.Cleanup?.Invoke();
                entry.Callback?.Invoke(entry.Result);
            });
        }
    }
}
