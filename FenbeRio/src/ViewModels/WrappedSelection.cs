using MvvmHelpers;

namespace FenbeRio.ViewModels
{
    /// <summary>
    /// An item of a list with a check mark of its own.
    /// </summary>
    public class WrappedSelection<T> : ObservableObject
    {
        public T Item { get; set; }

        private bool _isSelected;
        public bool IsSelected { get { return _isSelected; } set { SetProperty(ref _isSelected, value); } }
    }
}
