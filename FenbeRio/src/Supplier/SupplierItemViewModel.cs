using System;
using MvvmHelpers;

namespace FenbeRio.Supplier
{
    /// <summary>
    /// A supplier in the import list; IsSelected marks it for import.
    /// </summary>
    public class SupplierItemViewModel : ObservableObject
    {
        public Guid AggregateId { get; set; }
        public string Id { get; set; }
        public string Name { get; set; }
        public DateTime? LastDownloadDate { get; set; }

        private bool _isSelected;
        public bool IsSelected { get { return _isSelected; } set { SetProperty(ref _isSelected, value); } }
    }
}
