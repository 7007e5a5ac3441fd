using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Support.V7.App;
using Autofac;
using Qualeria.DroidCommon.Utils;
using Qualeria.MobileBackend;

// ReSharper disable once CheckNamespace
namespace Qualeria.DroidCommon.Views
{
	/// <summary>
	/// Activity with a <see cref="IUiAwareAsyncTaskRunner"/> that also has default behaviour when destroyed.
	/// </summary>
	public class ActivityWithUiAwareAsyncTaskRunner : AppCompatActivity, IAndroidContextAsyncTaskRunner
	{
		private readonly IUiAwareAsyncTaskRunner _taskRunner;
		/// <summary>
		/// Stays true until OnCreate runs, and is set back to true in OnDestroy.
		/// </summary>
		private bool _isDestroyed = true;
		private readonly List<string> _tags;

		/// <inheritdoc />
		public ActivityWithUiAwareAsyncTaskRunner()
		{				
			_tags = new List<string>();
			_taskRunner = AutoFac.Container.Resolve<IUiAwareAsyncTaskRunner>();
		}

        /// <summary>
        /// Tries to get a <see cref="IUiAwareAsyncTaskRunner"/> task with a specific tag and returns true if success.
        /// </summary>
		public bool Contains(string tag)
		{
		    return _taskRunner.Contains(tag);
		}

        /// <summary>
        /// Run a task and perform an action when the task finished successfully.
        /// </summary>
        /// <param name="tag">The tag.</param>
        /// <param name="task">The task.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="leadIn">The leadin.</param>
        /// <param name="cleanup">The cleanup.</param>
        public void RunTask(string tag, Func<object> task, Action<object> callback, Action leadIn = null, Action cleanup = null)
		{
			// Tags are kept unique, because this list decides which tasks are cancelled on
			// destroy.
			if (_tags.All(c => c != tag))
			{
				_tags.Add(tag);
			}

			if (!_taskRunner.AttachIfRunning(tag, this, callback, leadIn, cleanup))
			{
				_taskRunner.CreateNewTask(tag, this, task, callback, leadIn, cleanup);
			}
		}

		/// <summary>
		/// Continues a task with a optional lead-in action and cleanup action.
		/// </summary>
		/// <param name="tag">The tag.</param>
		/// <param name="callback">The callback.</param>
		/// <param name="leadIn">The lead in.</param>
		/// <param name="cleanup">The cleanup.</param>
		public bool ContinueRunningTask(string tag, Action<object> callback, Action leadIn = null, Action cleanup = null)
		{
			return _taskRunner.AttachIfRunning(tag, this, callback, leadIn, cleanup);
		}

        /// <summary>
        /// Runs a task and perfoes the callback when done. If task not already executing, a progress dialog is shown.
        /// </summary>
        /// <param name="tag">The tag.</param>
        /// <param name="task">The task.</param>
        /// <param name="callback">The callback.</param>
        public void RunTaskWithProgressDialog(string tag, Func<object> task, Action<object> callback)
        {
            if (_tags.All(c => c != tag))
            {
                _tags.Add(tag);
            }

            // No lead-in or cleanup is attached when reattaching, so a reattached task shows no
            // progress dialog here.
            if (!_taskRunner.AttachIfRunning(tag, this, callback))
            {
                // A new dialog is made for each new task and is tied to this activity instance.
                var progressDialog = UiHelper.CreateProgressDialog(this, Resource.String.working);
                _taskRunner.CreateNewTask(tag, this, task, callback, () => progressDialog.Show(), () => progressDialog.Dismiss());
            }
        }
        
        /// <summary>
        /// Continues a running task with a progress dialog shown until it is done.
        /// </summary>
        /// <param name="tag">The tag.</param>
        /// <param name="callback">The callback.</param>
        public bool ContinueRunningTaskWithProgressDialog(string tag, Action<object> callback)
        {
            var progressDialog = UiHelper.CreateProgressDialog(this, Resource.String.working);
            return _taskRunner.AttachIfRunning(tag, this, callback, () => progressDialog.Show(), () => progressDialog.Dismiss());
        }

		/// <inheritdoc />
		protected override void OnCreate(Bundle savedInstanceState)
		{
			// Set before base.OnCreate, so that subclasses starting tasks during creation already
			// see the activity as live.
			_isDestroyed = false;
			base.OnCreate(savedInstanceState);
		}

		/// <inheritdoc />
		protected override void OnDestroy()
		{
			_isDestroyed = true;
			// Every task this activity tagged is cancelled on destroy.
			_taskRunner.CancelTask(_tags);
			base.OnDestroy();
		}

		/// <inheritdoc />
		protected override void OnStop()
		{
			// Tasks are cancelled on stop only while the flag is still true, which happens when
			// OnCreate has not run.
			if (_isDestroyed) 
				_taskRunner.CancelTask(_tags);
			base.OnStop();
		}
	}
}
