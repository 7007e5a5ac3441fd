/*
 * Code-behind for the product import page: it binds a ProductsImportViewModel, reloads its data
 * each time the page appears, and turns list taps into toggles of the tapped supplier item's
 * IsSelected flag.
 */
using FenbeRio.Localization;
using FenbeRio.Statics;
using FenbeRio.Supplier;
using Xamarin.Forms;

namespace FenbeRio.Pages.ProductsImport
{
    public partial class ProductsImportPage
    {
        readonly ProductsImportViewModel ViewModel;

        public ProductsImportPage()
        {
            InitializeComponent();

            ViewModel = new ProductsImportViewModel();

            BindingContext = ViewModel;
            Title = TextResources.Menu_ImportProducts;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.LoadData();
        }

        void ListView_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below raises this event again with a null item, which this
            // guard ignores.
            if (e.SelectedItem == null) return;

            var item = (SupplierItemViewModel) e.SelectedItem;
            
            item.IsSelected = !item.IsSelected;

            ((ListView) sender).SelectedItem = null;
        }
    }

}
