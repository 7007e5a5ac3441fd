/*
 * Code-behind for the template page: it builds the view model from the XAML web view and an
 * optional survey id, previews a picked template by pointing the web view at its IdStr, and saves
 * when the page is left.
 */
using FenbeRio.Controls;
using FenbeRio.Localization;
using FenbeRio.ViewModels;
using Xamarin.Forms;
using System;

namespace FenbeRio.Pages.Templates
{
    public partial class TemplatesPage
    {
        readonly TemplateListPageViewModel ViewModel;

        public TemplatesPage(Guid? currentSurveyId)
        {
            // Must run before the view model is built, since it creates selectingHybridWebView.
            InitializeComponent();
            ViewModel = new TemplateListPageViewModel(selectingHybridWebView, currentSurveyId);
            BindingContext = ViewModel;
            Title = TextResources.Menu_TemplatesSelectText;
        }

        protected async override void OnDisappearing()
        {
            // Runs whenever the page is left, including after SaveAndExit pops it; in selection
            // mode Save writes nothing.
            await ViewModel.Save();
            base.OnDisappearing();
        }

  

        private void FilterTemplates_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {

            var selectedFilter = (BindablePickerViewModel)(e.SelectedItem);
            selectingHybridWebView.Uri = selectedFilter.IdStr;
            selectingHybridWebView.ReloadView();

            // Only without a survey does a pick change the global default, which Save writes
            // later.
            if (ViewModel.IsNotSelectionMode)
            {
                ViewModel.CurrentSettings.SelectedTemplateName = selectedFilter.IdStr;
            }
         
        }

        private async void SaveAndExit(object sender, EventArgs e)
        {
            // Existing Html means the survey already has template content, so overwriting it is
            // confirmed first; cancelling leaves the page open and saves nothing.
            if (!string.IsNullOrEmpty(ViewModel.CurrentTemplate?.Html))
            {
                var result = await Application.Current.MainPage.DisplayAlert(
                    TextResources.ConfirmChangeOfDefaultOfferTemplate,
                    string.Empty,
                    TextResources.Ok,
                    TextResources.Cancel);
                if (result)
                {
                    await ViewModel.SaveSelection();
                    await Navigation.PopAsync();
                    MessagingCenter.Send(this, "REQUEST_REFRESH");
                }
            }
            else
            {
                await ViewModel.SaveSelection();
                await Navigation.PopAsync();
                MessagingCenter.Send(this, "REQUEST_REFRESH");
            }


        }
    }
}
