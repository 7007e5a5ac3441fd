using System;
using MvvmHelpers;

namespace FenbeRio.Pages.Common
{
    /// <summary>
    /// One entry of the side menu.
    /// </summary>
    public class Section : ObservableObject
    {
        public string Name { get; set; }

        /// <summary>
        /// A title entry is shown but cannot be selected.
        /// </summary>
        public bool IsTitle { get; set; }

        public string Icon { get; set; }

        public bool ShouldHighlightAfterSelect { get; set; } = true;

        public Action OnSelect { get; set; }

        private bool _isSelected;
        public bool IsSelected { get { return _isSelected; } set { SetProperty(ref _isSelected, value); } }
    }
}
