/*
 * Gives fragments a shared way to run background work through an IUiAwareAsyncTaskRunner resolved
 * from the Autofac container, always passing the host Activity as the task context. Each call
 * either attaches its callback to a task already running under the same tag or starts a new task,
 * optionally wrapped by a spinner dialog's show and dismiss. Every tag used is recorded so that
 * OnStop can hand the whole set to DetachIfRunning together with a flag saying whether instance
 * state was saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Autofac;
using Qualeria.DroidCommon.Utils;
using Qualeria.MobileBackend;

// ReSharper disable once CheckNamespace
namespace Qualeria.DroidCommon.Views
{
	/// <summary>
	/// Fragment with a <see cref="IUiAwareAsyncTaskRunner"/> and default <see cref="ProgressDialog"/> behaviour.
	/// </summary>
	public class FragmentWithUiAwareAsyncTaskRunner : Android.Support.V4.App.Fragment, IAndroidContextAsyncTaskRunner
    {
		private readonly IUiAwareAsyncTaskRunner _taskRunner;
		private ProgressDialog _progressDialog;
	    private readonly Action _startProgressDialog;
	    private readonly Action _stopProgressDialog;
        private readonly List<string> _tags;

		/// <summary>
		/// Built on first access rather than in the constructor because it needs the host Activity,
		/// which is null until the fragment is attached; later accesses reuse the same dialog.
		/// </summary>
		private ProgressDialog ProgressDialog
		{
			get
			{
				if (_progressDialog == null)
				{
					_progressDialog = new ProgressDialog(Activity) { Indeterminate = true };
					_progressDialog.SetMessage(Resources.GetString(Resource.String.working));
					_progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
				}
				return _progressDialog;
			}
		}

		/// <summary>
		/// Stays true unless OnSaveInstanceState has run on this instance; OnStop passes it to
		/// DetachIfRunning.
		/// </summary>
		private bool _isDestroyed = true;

        /// <inheritdoc />
		public FragmentWithUiAwareAsyncTaskRunner()
		{
			// These lambdas read ProgressDialog only when the runner invokes them, so constructing
			// the fragment never touches Activity.
			_startProgressDialog = () => ProgressDialog.Show();
			_stopProgressDialog = () => ProgressDialog.Dismiss();
            _tags = new List<string>();

			_taskRunner = AutoFac.Container.Resolve<IUiAwareAsyncTaskRunner>();
		}

        /// <inheritdoc />
        public void RunTask(string tag, Func<object> task, Action<object> callback, Action leadIn = null, Action cleanup = null)
        {
            // Each tag is stored once and never removed, so OnStop detaches every tag this
            // fragment has used so far.
            if (_tags.All(c => c != tag))
            {
                _tags.Add(tag);
            }

            // If a task with this tag is already running, only the new callback, leadIn and
            // cleanup are attached to it; otherwise task is started as a new one.
            if (!_taskRunner.AttachIfRunning(tag, Activity, callback, leadIn, cleanup))
            {                
                _taskRunner.CreateNewTask(tag, Activity, task, callback, leadIn, cleanup);
            }
        }

        /// <inheritdoc />
        public bool ContinueRunningTask(string tag, Action<object> callback, Action leadIn = null, Action cleanup = null)
        {
            return _taskRunner.AttachIfRunning(tag, Activity, callback, leadIn, cleanup);
        }

        /// <summary>
        /// Runs a task with a <see cref="ProgressDialog"/> spinner.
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

            // The same two cached actions are used for attach and create, so the one dialog is
            // shown and dismissed whichever path is taken.
            if (!_taskRunner.AttachIfRunning(tag, Activity, callback, _startProgressDialog, _stopProgressDialog))
            {
                _taskRunner.CreateNewTask(tag, Activity, task, callback, _startProgressDialog, _stopProgressDialog);
            }
        }

        /// <summary>
        /// Continues a task with a <see cref="ProgressDialog"/> spinner.
        /// </summary>
        /// <param name="tag">The tag.</param>
        /// <param name="callback">The callback.</param>
        public bool ContinueRunningTaskWithProgressDialog(string tag, Action<object> callback)
        {
            return _taskRunner.AttachIfRunning(tag, Activity, callback, _startProgressDialog, _stopProgressDialog);
        }

        /// <inheritdoc />
        public override void OnSaveInstanceState(Bundle bundle)
		{
			base.OnSaveInstanceState(bundle);
			// Marks that state was saved, so the following OnStop passes false to DetachIfRunning.
			_isDestroyed = false;
		}

		/// <inheritdoc />
		public override void OnStop()
		{
			base.OnStop();
            _taskRunner.DetachIfRunning(_tags, _isDestroyed);
		}
	}
}
