/*
 * Shows the survey for one offer through a view model built from the offer id, whose Save becomes
 * the page's Exit action. Two handlers either delete the survey after confirmation and return to
 * the navigation root, or move it back to active and broadcast "ShowActiveList".
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FenbeRio.Pages.Survey.Sections.Survey;
using FenbeRio.Helpers;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using FenbeRio.Controls;
using FenbeRio.Localization;
using FenbeRio.Pages.Common;

namespace FenbeRio.Pages.Survey.Sections.Survey
{
    public partial class SurveyPage : CommonView
    {
        readonly SurveyPageViewModel ViewModel;

        /// <summary>
        /// Leaves ViewModel and Exit unset; only the offer-id constructor wires them.
        /// </summary>
        public SurveyPage()
        {
            InitializeComponent();
        }

        public SurveyPage(Guid offerId)
        {
            InitializeComponent();

            ViewModel = new SurveyPageViewModel(offerId);

            BindingContext = ViewModel;

            // Stores Save as a delegate, so saving runs whenever Exit is invoked, not now.
            Exit = ViewModel.Save;
        }

        async void DeleteForever(object sender, EventArgs e)
        {
            // DisplayAlert yields true only when the Ok button is chosen; Cancel leaves the survey
            // untouched.
            var answer = await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(TextResources.Delete, SurveyPage_resources.DeleteForeverConfirmationMessage, TextResources.Ok, TextResources.Cancel);
            if (answer)
            {
                ViewModel.Delete();
                await this.Navigation.PopToRootAsync(true);
            }
        }

        void MoveBackToActive(object sender, EventArgs e)
        {
            ViewModel.MoveBackToToActive();
            // Subscribers must register for this message with SurveyPage as the sender type to
            // receive it.
            MessagingCenter.Send(this, "ShowActiveList");
        }
    }
}
