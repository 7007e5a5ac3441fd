using FenbeRio.Localization;
using FenbeRio.Pages.Survey.Sections.Survey;
using Xamarin.Forms;

namespace FenbeRio.Pages.List
{
    /// <summary>
    /// Active or archived surveys; a tap opens the survey.
    /// </summary>
    public partial class ListPage : ContentPage
    {
        readonly ListPageViewModel ViewModel;

        public ListPage(bool active)
        {
            InitializeComponent();

            Title = active ? TextResources.Menu_ActiveOffers : TextResources.Menu_ArchiveOffers;
            ViewModel = new ListPageViewModel(active);
            BindingContext = ViewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.LoadData();
        }

        async void OnSurveyTapped(object sender, ItemTappedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
            await Navigation.PushAsync(new SurveyContainerPage(((SurveyViewModel)e.Item).Id));
        }
    }
}
