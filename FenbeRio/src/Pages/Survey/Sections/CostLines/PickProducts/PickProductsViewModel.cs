using System;
using System.Collections.ObjectModel;
using System.Linq;
using FenbeRio.CostLines.Model;
using FenbeRio.Localization;
using FenbeRio.Supplier;
using FenbeRio.ViewModels;

namespace FenbeRio.Pages.Survey.Sections.CostLines.PickProducts
{
    /// <summary>
    /// Lists the imported products a page at a time, filtered by supplier and search text, and
    /// adds the checked ones to a cost line group.
    /// </summary>
    public class PickProductsViewModel : BaseViewModel
    {
        private const int PageSize = 50;

        private readonly SurveyCostlineGroup _costlineGroup;
        private string _searchText;

        public ObservableCollection<BindablePickerViewModel> Suppliers { get; }

        public ObservableCollection<WrappedSelection<ProductItem>> Products { get; }

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                if (string.Equals(_searchText, value)) return;
                _searchText = value;
                OnPropertyChanged(nameof(SearchText));
            }
        }

        public PickProductsViewModel(SurveyCostlineGroup costlineGroup)
        {
            _costlineGroup = costlineGroup;

            // The suppliers whose products were imported on this device.
            Suppliers = new ObservableCollection<BindablePickerViewModel>(RepositoryService.Load<SupplierItem>()
                .OrderBy(x => x.Name)
                .Select(x => new BindablePickerViewModel { Id = x.AggregateId, IdStr = x.Id, Name = x.Name }));
            Products = new ObservableCollection<WrappedSelection<ProductItem>>();
        }

        /// <summary>
        /// A new search replaces the list (and its check marks); loadMore appends the next page.
        /// </summary>
        public void FilterData(Guid? supplierId, bool loadMore)
        {
            var products = RepositoryService.Load<ProductItem>().AsEnumerable();

            if (supplierId.HasValue)
            {
                var id = supplierId.Value;
                var groupIds = RepositoryService.Load<ProductGroupItem>(x => x.SupplierId == id).Select(x => x.AggregateId).ToList();
                products = products.Where(x => groupIds.Contains(x.GroupId));
            }

            var text = SearchText;
            if (!string.IsNullOrEmpty(text))
            {
                products = products.Where(x => x.Name != null && x.Name.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0);
            }

            var page = products
                .OrderBy(x => x.Name)
                .Skip(loadMore ? Products.Count : 0)
                .Take(PageSize)
                .ToList();

            if (!loadMore)
            {
                Products.Clear();
            }

            foreach (var product in page)
            {
                Products.Add(new WrappedSelection<ProductItem> { Item = product });
            }
        }

        /// <summary>
        /// Stores each checked product as a new line of the group, after its last position, with
        /// a Calculated and a Labor resource as an empty line gets.
        /// </summary>
        public void AddProductsToOffer()
        {
            var rows = RepositoryService.Load<SurveyCostline>(x => x.IdOfGroup == _costlineGroup.Id);
            var pos = rows.Any() ? rows.Max(x => x.Pos) : 0;

            foreach (var product in Products.Where(x => x.IsSelected).Select(x => x.Item))
            {
                var line = new SurveyCostline
                {
                    Id = Guid.NewGuid(),
                    IdOfGroup = _costlineGroup.Id,
                    GroupId = _costlineGroup.GroupId,
                    Pos = ++pos,
                    Name = product.Name,
                    Unit = product.Unit,
                    Dimension = product.Dimension,
                    Price = product.Price,
                    Amount = 1
                };
                line.CostlineId = line.Id;
                RepositoryService.AddOrUpdate(line);

                RepositoryService.AddOrUpdate(new SurveyResource
                {
                    Id = Guid.NewGuid(),
                    CostlineId = line.Id,
                    ResourceName = product.Name,
                    Unit = product.Unit,
                    ResourceType = (int)ResourceType.Calculated
                });

                RepositoryService.AddOrUpdate(new SurveyResource
                {
                    Id = Guid.NewGuid(),
                    CostlineId = line.Id,
                    ResourceName = TextResources.SalaryResourceName,
                    Unit = TextResources.SalaryResourceType,
                    ResourceType = (int)ResourceType.Labor
                });
            }
        }
    }
}
