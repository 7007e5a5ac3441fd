/*
 * Lets the user email a survey's offer or upload it to the cloud through a SendPageViewModel used
 * as binding context. The Guid constructor builds the view model, saves it on Exit, and on Show
 * hooks keyboard events that hide the send-details section while the note field is edited. Each
 * button handler checks connectivity, marks the view model busy, runs its async call, then shows a
 * result alert and sends "ShowActiveList"; the "novalidcreds" BusinessException instead leads to a
 * re-logon prompt.
 */
using System;
using Autofac;
using FenbeRio.Helpers;
using FenbeRio.Localization;
using FenbeRio.Pages.Common;
using TinyMessenger;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenbeRio.Pages.Survey.Sections.Send
{
    public partial class SendPage : CommonView
    {
        private readonly SendPageViewModel ViewModel;
        private readonly ITinyMessengerHub tinyMessengerHub;

        private string _sendEmailText;

        public string SendEmailText
        {
            get { return _sendEmailText; }
            set
            {
                // Only a changed value is stored and raises PropertyChanged.
                if (string.Equals(_sendEmailText, value)) return; _sendEmailText = value; OnPropertyChanged("SendEmailText");
            }
        }

        /// <summary>
        /// ViewModel and tinyMessengerHub stay unset here; only the Guid constructor assigns them.
        /// </summary>
        public SendPage()
        {
            InitializeComponent();
            BackgroundColor = Color.CornflowerBlue;
            if (Device.RuntimePlatform == Device.Android)
            {
                Content.BackgroundColor = Color.CornflowerBlue;
            }
        }

        /// <summary>
        /// Set when the keyboard opens over the note field, so the next keyboard-hide event
        /// restores the send-details section and then clears it.
        /// </summary>
        private bool _mailBodyWasFocused = false;

        public SendPage(Guid offerId)
        {
            InitializeComponent();

            ViewModel = new SendPageViewModel(offerId);
            tinyMessengerHub = Qualeria.MobileBackend.AutoFac.Container.Resolve<ITinyMessengerHub>();
            BindingContext = ViewModel;

            Exit = () =>
            {
                ViewModel.Save();
            };

            // On iOS the separate note field is used.
            var noteField = NoteField;
            // On iOS the keyboard handler watches NoteFieldOnIos instead of NoteField.
            if (Device.RuntimePlatform == Device.iOS)
            {
                noteField = NoteFieldOnIos;
            }

            // The keyboard service is resolved and its handlers attached each time the page is
            // shown.
            Show += () =>
            {
                var keyboardService = Qualeria.MobileBackend.AutoFac.Container.Resolve<ISoftwareKeyboardService>();

                keyboardService.Hide += (sender, args) =>
                {
                    if (_mailBodyWasFocused)
                    {
                        _mailBodyWasFocused = false;
                        SendDetailsSection.IsVisible = true;
                    }
                };

                keyboardService.Show += (sender, args) =>
                {
                    // Only a keyboard opened for the note field collapses the details section;
                    // other fields leave the layout unchanged.
                    if (noteField.IsFocused)
                    {
                        _mailBodyWasFocused = true;

                        SendDetailsSection.IsVisible = false;

                        if (Device.RuntimePlatform == Device.iOS)
                        {

                            // The scroll back to the top is animated and not awaited.
                            MessageBodyScrollContainer.ScrollToAsync(0, 0, true);
                        }
                    }
                };
            };
            
        }

        private async void SendEmail(object sender, EventArgs e)
        {
            // A false result returns before IsBusy is touched.
            var isConnectionWithErrorPopup = await App.IsConnectionWithErrorPopup();
            if (!isConnectionWithErrorPopup)
            {
                return;
            }

            ViewModel.IsBusy = true;
            try
            {
                await ViewModel.SendOfferByEmail();

                await Application.Current.MainPage.DisplayAlert("",
                    SendPage_resources.SendByEmailSuccefullMessage + ViewModel.Email, TextResources.Ok);
                MessagingCenter.Send(this, "ShowActiveList");
            }
            catch (BusinessException bex)
            {
                ViewModel.IsBusy = false;
                
                // An invalid session asks for a new login, as the upload does.
                if (bex.Message == "novalidcreds")
                {
                    // The alert and re-logon message are queued on the main thread, so the handler
                    // goes on to clear IsBusy without waiting for the user.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Application.Current.MainPage.DisplayAlert(SendPage_resources.TokenInvalidProblemTitle,
                            SendPage_resources.TokenInvalidProblemMessage, "Ok");
                        tinyMessengerHub.Publish(new ReLogonNeededMessage(this));
                    });
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("", bex.Message, TextResources.Ok);
                }
            }

            ViewModel.IsBusy = false;
        }

        private async void UploadToCloud(object sender, EventArgs e)
        {
            var isConnectionWithErrorPopup = await App.IsConnectionWithErrorPopup();
            if (!isConnectionWithErrorPopup)
            {
                return;
            }

            ViewModel.IsBusy = true;
            try
            {
                // An empty template needs confirmation; Cancel makes DisplayAlert return false,
                // which clears IsBusy and stops before uploading.
                if (await ViewModel.IsTemplateEmpty())
                {
                    if (!await Application.Current.MainPage.DisplayAlert("", SendPage_resources.EmptyTemplateWarning, TextResources.Ok, TextResources.Cancel))
                    {
                        ViewModel.IsBusy = false;
                        return;
                    }
                }


                await ViewModel.UploadToCloud();

                await Application.Current.MainPage.DisplayAlert("", SendPage_resources.SendToCloudSuccesfullMessage,
                    TextResources.Ok);

                MessagingCenter.Send(this, "ShowActiveList");
            }
            catch (BusinessException bex)
            {
                ViewModel.IsBusy = false;

                // Same handling as SendEmail: invalid credentials prompt a re-logon, any other
                // message is shown as it is.
                if (bex.Message == "novalidcreds")
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Application.Current.MainPage.DisplayAlert(SendPage_resources.TokenInvalidProblemTitle,
                            SendPage_resources.TokenInvalidProblemMessage, "Ok");
                        tinyMessengerHub.Publish(new ReLogonNeededMessage(this));
                    });
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("", bex.Message, TextResources.Ok);
                }
            }

            ViewModel.IsBusy = false;
        }
    }
}
