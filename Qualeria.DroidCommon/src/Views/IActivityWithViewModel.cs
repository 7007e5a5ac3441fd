/*
 * Lets an activity own a view model of type T, built from launch parameters or a saved Bundle. The
 * activity syncs it with the view in both directions and writes it out when state is saved.
 */
using Android.OS;

namespace Qualeria.DroidCommon.Views
{
    public interface IActivityWithViewModel<T>
    {
        T ViewModel { get; }
        Bundle SavedInstanceState { get; }

        string ViewModelCreationTaskId { get; }

        T CreateViewModelFromParameters();
        T CreateViewModelFromBundle(Bundle bundle);
        void SetViewModel(T viewmodel);

        void UpdateViewFromViewModel();
        void UpdateViewModelFromView();

        void OnSaveInstanceStateHandler(Bundle bundle);
    }
}
