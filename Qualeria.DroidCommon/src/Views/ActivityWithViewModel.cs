using System;
using Android.OS;
using Autofac;
using Qualeria.DroidCommon.ViewPersister;
using Qualeria.MobileBackend;

// ReSharper disable once CheckNamespace
namespace Qualeria.DroidCommon.Views
{
	/// <summary>
	/// Activity that have view models that can be saved between pause/resume.
	/// </summary>
	/// <typeparam name="T">The view mode.</typeparam>
	public abstract class ActivityWithViewModel<T> : ActivityWithUiAwareAsyncTaskRunner, IActivityWithViewModel<T> where T : class, new()
	{
		/// <summary>
		/// The same key name is used for the task id in the saved bundle; the persister writes the
		/// view model into that bundle too, so its keys must not collide with this one.
		/// </summary>
		private const string TaskIdKey = "TASK_ID_KEY";

		/// <summary>
		/// Gets the view model.
		/// </summary>
		/// <value>The view model.</value>
		public T ViewModel { get; private set; }
		
		/// <summary>
		/// Gets the bundle.
		/// </summary>
		/// <value>The bundle.</value>
		public Bundle SavedInstanceState { get; private set; }

		/// <summary>
		/// Gets the task id used to refetch the view model.
		/// </summary>
		/// <value>The view model creation task identifier.</value>
		public string ViewModelCreationTaskId { get; private set; }

		protected IBundlePersister Persister;

		/// <inheritdoc />
		protected ActivityWithViewModel()
		{
			// Resolved in the constructor, so the Autofac container must be built before Android
			// creates any subclass instance.
			Persister = AutoFac.Container.Resolve<IBundlePersister>();
		}

		/// <summary>
		/// Creates the view model from a bundle.
		/// </summary>
		/// <param name="bundle">The bundle.</param>
		/// <returns></returns>
		public virtual T CreateViewModelFromBundle(Bundle bundle)
		{
			// A null bundle yields a null view model rather than a fresh T.
			return  bundle == null 
				? null 
				: Persister.FromBundle<T>(bundle);
		}

		/// <summary>
		/// Creates the view model from parameters.
		/// </summary>
		/// <returns></returns>
		public abstract T CreateViewModelFromParameters();

		/// <summary>
		/// Updates the view from the view model.
		/// </summary>
		public abstract void UpdateViewFromViewModel();

		/// <summary>
		/// Updates the view model from the view.
		/// </summary>
		public virtual void UpdateViewModelFromView()
		{
		}

		/// <summary>
		/// Sets the view model.
		/// </summary>
		/// <param name="viewmodel">The viewmodel.</param>
		public void SetViewModel(T viewmodel)
		{
			ViewModel = viewmodel;
		}

		/// <summary>
		/// Called to save the activity to a bundle.
		/// </summary>
		/// <param name="bundle">The bundle.</param>
		public virtual void OnSaveInstanceStateHandler(Bundle bundle)
		{
			// With no view model, nothing is persisted, but the task id is still saved below so a
			// restarted activity can reattach to the same creation task.
			if (ViewModel != null)
			{
				UpdateViewModelFromView();
				Persister.ToBundle(bundle, ViewModel);
			}

			bundle.PutString(TaskIdKey, ViewModelCreationTaskId);
		}

		
		/// <inheritdoc />
		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			SavedInstanceState = savedInstanceState;

			// A fresh launch gets a new GUID, for example "3f2504e0-4f89-11d3-9a0c-0305e82c3301".
			// A restore reuses the saved id, which ties the recreated activity to work started
			// before rotation.
			ViewModelCreationTaskId = savedInstanceState == null ? System.Guid.NewGuid().ToString("D") : SavedInstanceState.GetString(TaskIdKey);
			// A restore rebuilds from the bundle and never calls CreateViewModelFromParameters, so
			// parameter-based loading runs only on first creation.
			SetViewModel(savedInstanceState == null ? CreateViewModelFromParameters() : CreateViewModelFromBundle(SavedInstanceState));
		}

		/// <inheritdoc />
		protected override void OnSaveInstanceState(Bundle bundle)
		{
			base.OnSaveInstanceState(bundle);
			OnSaveInstanceStateHandler(bundle);
		}
	}
}
