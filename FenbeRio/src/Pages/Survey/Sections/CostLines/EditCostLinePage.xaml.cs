using System;
using FenbeRio.CostLines.Model;

namespace FenbeRio.Pages.Survey.Sections.CostLines
{
    public partial class EditCostLinePage
    {
        private readonly EditCostLinePageViewModel ViewModel;

        public EditCostLinePage(SurveyCostline costLine)
        {
            InitializeComponent();

            ViewModel = new EditCostLinePageViewModel(costLine);
            BindingContext = ViewModel;
            Title = costLine.Name;
        }

        private async void SaveClicked(object sender, EventArgs e)
        {
            ViewModel.Save();
            await Navigation.PopAsync();
        }
    }
}
