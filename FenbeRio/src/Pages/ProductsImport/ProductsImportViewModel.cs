using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using FenbeRio.Services;
using FenbeRio.Supplier;
using Qualeria.MobileBackend;
using Qualeria.MobileBackend.Services;
using Xamarin.Forms;

namespace FenbeRio.Pages.ProductsImport
{
    /// <summary>
    /// Lists the company's suppliers and imports the products of the selected ones to the device;
    /// each imported supplier is stored with its download date.
    /// </summary>
    public class ProductsImportViewModel : BaseViewModel
    {
        private readonly IProductService _productService;

        public ObservableCollection<SupplierItemViewModel> Suppliers { get; } = new ObservableCollection<SupplierItemViewModel>();

        public ICommand ImportCommand { get; }

        public ProductsImportViewModel()
        {
            _productService = AutoFac.Resolve<IProductService>();
            ImportCommand = new Command(Import);
        }

        /// <summary>
        /// Online the suppliers come from the backend (off the UI thread); offline, or when the
        /// backend fails, the ones imported earlier are shown.
        /// </summary>
        public async void LoadData()
        {
            if (IsBusy) return;
            IsBusy = true;

            var stored = RepositoryService.Load<SupplierItem>();
            var suppliers = stored;
            try
            {
                if (AutoFac.Resolve<IConnectivityService>().IsOnline) suppliers = await Task.Run(() => _productService.GetAllSuppliers());
            }
            catch (Exception ex)
            {
                AutoFac.Resolve<IInsightWrapper>().Log(Severity.Error, ex);
            }

            Suppliers.Clear();
            foreach (var supplier in suppliers.OrderBy(x => x.Name))
            {
                var viewModel = Mapper.Map<SupplierItem, SupplierItemViewModel>(supplier);
                viewModel.LastDownloadDate = stored.FirstOrDefault(x => x.AggregateId == supplier.AggregateId)?.LastDownloadDate;
                Suppliers.Add(viewModel);
            }

            IsBusy = false;
        }

        private async void Import()
        {
            if (IsBusy || !await App.IsConnectionWithErrorPopup()) return;
            IsBusy = true;

            // A supplier whose import fails keeps its earlier download date.
            try
            {
                foreach (var supplier in Suppliers.Where(x => x.IsSelected).ToList())
                {
                    await Task.Run(() => _productService.ImportFromCloud(supplier.AggregateId));

                    supplier.LastDownloadDate = DateTime.Now;
                    RepositoryService.AddOrUpdate(Mapper.Map<SupplierItemViewModel, SupplierItem>(supplier));
                }
            }
            catch (Exception ex)
            {
                AutoFac.Resolve<IInsightWrapper>().Log(Severity.Error, ex);
            }

            IsBusy = false;
            LoadData();
        }
    }
}
