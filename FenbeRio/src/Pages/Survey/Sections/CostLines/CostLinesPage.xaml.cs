using System;
using FenbeRio.CostLines.Model;
using FenbeRio.Pages.Common;
using FenbeRio.Pages.Survey.Sections.CostLines.PickProducts;
using Qualeria.MobileBackend;
using Qualeria.MobileBackend.DAL;
using Xamarin.Forms;

namespace FenbeRio.Pages.Survey.Sections.CostLines
{
    public partial class CostLinesPage : CommonView
    {
        private readonly CostLinesPageViewModel ViewModel;

        public CostLinesPage(Guid surveyId)
        {
            InitializeComponent();

            ViewModel = new CostLinesPageViewModel(surveyId);
            BindingContext = ViewModel;

            // The lines and the group total are saved whenever the section is left.
            Exit = () =>
            {
                ViewModel.Save();
            };

            Show += () => ViewModel.LoadData();
        }

        private void AddEmptyClicked(object sender, EventArgs e)
        {
            ViewModel.AddEmpty();
        }

        private async void AddFromListClicked(object sender, EventArgs e)
        {
            // The picked products are stored as new lines of the group, so the lines are saved
            // first and read back when the picker closes.
            ViewModel.Save();

            // The view model keeps its group to itself; this is the same choice it makes.
            var repositoryService = AutoFac.Resolve<IRepositoryService>();
            var surveyId = ViewModel.GetSurveyId();
            var group = repositoryService.Get<SurveyCostlineGroup>(x => x.SurveyId == surveyId && x.GroupId == Guid.Empty) ?? repositoryService.Get<SurveyCostlineGroup>(x => x.SurveyId == surveyId);

            var pickProductsPage = new PickProductsPage(group);
            pickProductsPage.Disappearing += (s, args) => ViewModel.LoadData();
            await Navigation.PushAsync(pickProductsPage);
        }

        private void DeleteClicked(object sender, EventArgs e)
        {
            ViewModel.Delete((CostLineViewModel)((BindableObject)sender).BindingContext);
        }

        private void ListView_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null) return;

            // The container opens the line's editor on the view model's "EditCostLine" message.
            ViewModel.EditCostLineCommand.Execute(e.SelectedItem);

            ((ListView)sender).SelectedItem = null;
        }
    }
}
