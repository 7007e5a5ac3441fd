using System;
using Android.Views;
using Autofac;
using Qualeria.DroidCommon.Utils;
using Android.OS;
using Qualeria.DroidCommon.ViewPersister;
using Qualeria.MobileBackend;

// ReSharper disable once CheckNamespace
namespace Qualeria.DroidCommon.Views
{
	/// <summary>
	/// Fragment that have view models that can be saved between pause/resume.
	/// </summary>
	/// <typeparam name="T">The view mode.</typeparam>
	public abstract class FragmentWithAsyncViewModel<T> : FragmentWithUiAwareAsyncTaskRunner where T : class, new()
	{
		/// <summary>
		/// The key matches the activity class's key; both live in separate bundles, so the
		/// duplicate name does not clash.
		/// </summary>
		private const string TaskIdKey = "TASK_ID_KEY";

		/// <summary>
		/// Gets the main view.
		/// </summary>
		/// <value>The main view.</value>
		public abstract View MainView { get; }

		/// <summary>
		/// Gets the progress view.
		/// </summary>
		/// <value>The progress view.</value>
		public abstract View ProgressView { get; }

		/// <summary>
		/// Creates the view model from parameters.
		/// </summary>
		/// <returns></returns>
		public abstract object CreateViewModelFromParameters();

		/// <summary>
		/// Updates the view from the view model.
		/// </summary>
		public abstract void UpdateViewFromViewModel();

		/// <summary>
		/// Gets the view model.
		/// </summary>
		/// <value>The view model.</value>
		public T ViewModel { get; protected set; }

		/// <summary>
		/// Called to save the Fragment instance state.
		/// </summary>
		public Bundle SavedInstanceState;

		/// <summary>
		/// Gets the start progress spinner.
		/// </summary>
		/// <value>The start progress spinner.</value>
		public Action StartProgressSpinner { get { return _startProgressSpinner; } }

		/// <summary>
		/// Gets the stop progress spinner.
		/// </summary>
		/// <value>The stop progress spinner.</value>
		public Action StopProgressSpinner { get { return _stopProgressSpinner; } }

		/// <summary>
		/// Gets the viewmodel creation task identifier.
		/// </summary>
		/// <value>The viewmodel creation task identifier.</value>
		public string ViewmodelCreationTaskId { get { return _viewmodelCreationTaskId; } }

		/// <inheritdoc />
		protected FragmentWithAsyncViewModel()
		{
			// Resolved at construction, so Autofac must be set up before the fragment is
			// instantiated, including when Android recreates it.
			Persister = AutoFac.Container.Resolve<IBundlePersister>();
		}

		/// <summary>
		/// Creates the view model from a bundle.
		/// </summary>
		/// <param name="bundle">The bundle.</param>
		/// <returns></returns>
		public virtual object CreateViewModelFromBundle(Bundle bundle)
		{
			return bundle == null 
				? null 
				: Persister.FromBundle<T>(bundle);
		}

		/// <summary>
		/// Updates the view model from the view.
		/// </summary>
		public virtual void UpdateViewModelFromView()
		{
		}

		protected IBundlePersister Persister;

		private Action _startProgressSpinner;
		private Action _stopProgressSpinner;

		/// <inheritdoc />
		public override void OnStart()
		{
			base.OnStart();

			// A view model kept from an earlier start, such as after returning from the back
			// stack, is only redrawn and nothing is reloaded.
			if (ViewModel != null)
			{
				UpdateViewFromViewModel();
				return;
			}

			// Reattaching first means that after a rotation the running creation task delivers
			// into this new instance instead of a second task being started with the same id.
			if (!ContinueRunningTask(ViewmodelCreationTaskId, SetViewModel, _startProgressSpinner, _stopProgressSpinner))
			{
				if (SavedInstanceState == null)
				{
					RunTask(ViewmodelCreationTaskId, () => CreateViewModelFromParameters(), SetViewModel, _startProgressSpinner, _stopProgressSpinner);
				}
				else
				{
					// Restoring from the bundle runs synchronously on the UI thread; the spinner
					// calls only bracket it.
					StartProgressSpinner();
					// The "as T" cast gives null if the bundle cannot produce a T, and the next
					// start then falls through to this branch again.
					ViewModel = CreateViewModelFromBundle(SavedInstanceState) as T;
					UpdateViewFromViewModel();
					StopProgressSpinner();
				}
			}
		}

		/// <summary>
		/// Refreshes the view model.
		/// </summary>
		public virtual void RefreshViewModel()
		{
			// Reuses the creation task id, so a refresh while a load is still running attaches to
			// that load instead of starting another.
			RunTask(ViewmodelCreationTaskId, () => CreateViewModelFromParameters(), SetViewModel, _startProgressSpinner, _stopProgressSpinner);
		}

		/// <summary>
		/// Sets the view model.
		/// </summary>
		/// <param name="viewModel">The view model.</param>
		public void SetViewModel(object viewModel)
		{
			// Results of any other type, including null, are ignored and leave the current view
			// model and view unchanged.
			if (viewModel is T)
			{
				ViewModel = (T)viewModel;
				UpdateViewFromViewModel();
			}
		}

		/// <inheritdoc />
		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			SavedInstanceState = savedInstanceState;

			// This must run before OnStart, which uses the id and the spinner actions; the actions
			// look up ProgressView and MainView only when invoked, so the views may be created
			// later.
			_viewmodelCreationTaskId = SavedInstanceState == null ? Guid.NewGuid().ToString("D") : SavedInstanceState.GetString(TaskIdKey);
			_startProgressSpinner = () => LayoutHelper.StartProgressView(ProgressView, MainView);
			_stopProgressSpinner = () => LayoutHelper.StopProgressView(ProgressView, MainView);
		}

		/// <inheritdoc />
		public override void OnSaveInstanceState(Bundle bundle)
		{
			base.OnSaveInstanceState(bundle);
			OnSaveInstanceStateHandler(bundle);
			// Written after the handler, so this id replaces any value the persister put under the
			// same key.
			bundle.PutString(TaskIdKey, ViewmodelCreationTaskId);
		}

		/// <summary>
		/// Called to save the Fragment instance state.
		/// </summary>
		/// <param name="bundle">The bundle.</param>
		public virtual void OnSaveInstanceStateHandler(Bundle bundle)
		{
			// When there is neither a loaded model nor earlier state, nothing is written, and the
			// next creation loads from parameters again.
			if (ViewModel == null && SavedInstanceState == null)
				return;

			if (ViewModel != null)
			{
				UpdateViewModelFromView();
				Persister.ToBundle(bundle, ViewModel);
			}
			else if (SavedInstanceState != null)
			{
				// While the model is still loading, the previous saved state is carried forward so
				// a second rotation does not lose it.
				Persister.ToBundle(bundle, SavedInstanceState);
			}
		}

		private string _viewmodelCreationTaskId;
	}
}
