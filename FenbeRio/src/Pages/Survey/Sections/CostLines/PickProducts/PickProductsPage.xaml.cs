/*
 * Code-behind for a product-picking page tied to one cost-line group: it creates
 * PickProductsViewModel, binds it, and sends every search to FilterData with a supplier id and a
 * loadMore flag. A search runs when the page appears, when a supplier is chosen, when the search
 * text changes (throttled) and when the list asks for more. Tapping a row toggles its selection,
 * and the add button hands the selection to the view model and leaves the page.
 */
using System;
using System.Windows.Input;
using FenbeRio.Controls;
using FenbeRio.CostLines.Model;
using FenbeRio.Localization;
using FenbeRio.Pages.Common;
using FenbeRio.Supplier;
using FenbeRio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenbeRio.Pages.Survey.Sections.CostLines.PickProducts
{
    public partial class PickProductsPage
    {
        private readonly PickProductsViewModel _viewModel;
        private ICommand _searchCommand;

        public ICommand SearchCommand
        {
            get { return _searchCommand; }
            protected set
            {
                if (Equals(_searchCommand, value)) return;
                _searchCommand = value;
                OnPropertyChanged(nameof(SearchCommand));
            }
        }

        public PickProductsPage(SurveyCostlineGroup currentCostlineGroup)
        {
            InitializeComponent();

            _viewModel = new PickProductsViewModel(currentCostlineGroup);
            BindingContext = _viewModel;

            Title = TextResources.Menu_Products;

            FilterSupplier.ItemSelected += FilterSupplierOnItemSelected;

            // This is the only trigger that passes loadMore true; every other trigger restarts the
            // search.
            ProductsList.LoadMoreCommand = new Command(() => SearchHandle(loadMore: true));

            var throtler = new EntryFieldsWithThrotlingHelper(() => SearchHandle(loadMore: false));
            SearchBar.TextChanged += throtler.OnTextChanged;

            //Anvender pt dette event for at kunne fjerne allerede markerede produkter når man går ind på siden igen (efter evt tilføjeklick til tilbud)
            Appearing += PickProductsPage_Appearing;
        }

        private void PickProductsPage_Appearing(object sender, EventArgs e)
        {
            SearchHandle(false);
        }

        private void FilterSupplierOnItemSelected(object sender, SelectedItemChangedEventArgs selectedItemChangedEventArgs)
        {           
            ProductsList.BeginRefresh();
            // Takes the Id straight from the picked item instead of SelectedValue, and the refresh
            // calls show the list's refresh indicator while the filter runs.
            _viewModel.FilterData(((BindablePickerViewModel)selectedItemChangedEventArgs.SelectedItem).Id, false);
            ProductsList.EndRefresh();
        }

        private void SearchHandle(bool loadMore = false)
        {
            // Stays null when nothing is picked in FilterSupplier.
            Guid? idSuppler = null;

            if (FilterSupplier.SelectedValue != null)
            {
                idSuppler = (Guid)FilterSupplier.SelectedValue;
            }

            _viewModel.FilterData(idSuppler, loadMore);
        }

        private void AddToOfferClicked(object sender, EventArgs eventArgs)
        {         
            _viewModel.AddProductsToOffer();
            Navigation.PopAsync();
        }

        private void ListView_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;

            var selectedItemViewModel = (WrappedSelection<ProductItem>)e.SelectedItem;
            // Clearing SelectedItem afterwards lets the same row be tapped again to toggle it
            // back; the clearing raises this handler with null, which the guard above ignores.
            selectedItemViewModel.IsSelected = !selectedItemViewModel.IsSelected;
            ((ListView)sender).SelectedItem = null;
        }
    }
}
