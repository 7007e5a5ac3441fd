/*
 * Builds the app's root master-detail shell: a side menu of sections whose OnSelect actions either
 * replace Detail with a new navigation page or push onto the current one. The menu control
 * receives the sections and a callback that hides the master pane. MessagingCenter ties the shell
 * to other pages: image-drawing messages toggle the swipe gesture, several senders can ask for the
 * active-offers list, and LOGOUT removes the list and logout subscriptions. The hardware back
 * button leads to the active-offers list before it is allowed to leave the shell.
 */
using Autofac;
using FenbeRio.Localization;
using FenbeRio.Pages.Common;
using FenbeRio.Pages.List;
using FenbeRio.Pages.ProductsImport;
using FenbeRio.Pages.Survey.Sections.UserData;
using FenbeRio.Pages.Templates;
using FenbeRio.Services;
using Qualeria.MobileBackend;
using Xamarin.Forms;
using System;
using System.Linq;

namespace FenbeRio.Pages
{
    public class MasterMenuDetailPage : MasterDetailPage
    {
        /// <summary>
        /// OnBackButtonPressed reads these and needs at least one with IsSelected set.
        /// </summary>
        private readonly Section[] _sections;

        public MasterMenuDetailPage()
        {
            _sections = new[]
            {
                new Section {Name = "FenbeRio", IsTitle = true},
                new Section
                {
                    Icon = "fa-plus", Name = TextResources.Menu_AddNew, ShouldHighlightAfterSelect = false,
                    OnSelect = () =>
                    {
                        // Each tap creates a new survey; its page is pushed onto the current
                        // Detail stack instead of replacing Detail, so the list beneath stays on
                        // the stack.
                        var surveyService = AutoFac.Container.Resolve<ISurveyService>();
                        var newSurveyId = surveyService.CreateSurvey();
                        Detail.Navigation.PushAsync(new SurveyContainerPage(newSurveyId));
                    }
                },
                new Section
                {
                    Icon = "fa-folder-open", Name = TextResources.Menu_ActiveOffers,
                    OnSelect = () => Detail = new BaseNavigationPage(new ListPage(true))
                },
                new Section
                {
                    Icon = "fa-archive", Name = TextResources.Menu_ArchiveOffers,
                    OnSelect = () => Detail = new BaseNavigationPage(new ListPage(false))
                },
                new Section
                {
                    Icon = "fa-newspaper-o", Name = TextResources.Menu_TemplatesSelectText, 
                    OnSelect = () => Detail = new BaseNavigationPage(new TemplatesPage(null))
                },
                new Section
                {
                    Icon = "fa-download", Name = TextResources.Menu_ImportProducts, 
                    OnSelect = () => Detail = new BaseNavigationPage(new ProductsImportPage())
                }, 
                new Section
                {
                    Icon = "fa-user", Name = TextResources.Menu_UserData, 
                    OnSelect = () => Detail = new BaseNavigationPage(new UserDataView(false))
                },
                new Section
                {
                    Icon = "fa-sign-out", Name = TextResources.Logout,
                    OnSelect = () => MessagingCenter.Send(this, "LOGOUT")
                }
            };

            NavigationPage.SetBackButtonTitle(this, "");
            MasterBehavior = MasterBehavior.Default;

            // Swiping the master pane open is turned off while an image is being drawn on and
            // turned back on when drawing is left; both changes run on the UI thread, whatever
            // thread sent the message.
            MessagingCenter.Subscribe<Survey.Sections.Images.ImagesPageViewModel, Guid>(this, "GoToImageDrawing",
                (sender, imageId) =>
                    Device.BeginInvokeOnMainThread
                        (() => IsGestureEnabled = false)
            );

            MessagingCenter.Subscribe<Survey.Sections.Images.Paint.PaintPage>(this, "LeavingImageDrawing",
                (sender) =>
                    Device.BeginInvokeOnMainThread
                        (() => IsGestureEnabled = true)
            );

            // Matched by localized display text; null if no section has that name.
            var activeOffersItem = _sections.FirstOrDefault(x => x.Name == TextResources.Menu_ActiveOffers);

            var commonMasterPageMenu = new CommonMasterPageMenu(_sections, () => IsPresented = false);

            MessagingCenter.Subscribe<Survey.Sections.Survey.SurveyPage>(this, "ShowActiveList",
                (sender) =>
                    commonMasterPageMenu.SelectSection(activeOffersItem)
            );

            MessagingCenter.Subscribe<Survey.Sections.Send.SendPage>(this, "ShowActiveList",
                (sender) =>
                    commonMasterPageMenu.SelectSection(activeOffersItem)
            );

            // The page itself is also a sender: OnBackButtonPressed sends this message to return
            // to the list.
            MessagingCenter.Subscribe<MasterMenuDetailPage>(this, "ShowActiveList",
                (sender) =>
                    commonMasterPageMenu.SelectSection(activeOffersItem)
            );

            // The Logout section sends LOGOUT with this page as sender, so this handler runs on
            // logout and drops the list and logout subscriptions; the image-drawing subscriptions
            // stay in place.
            MessagingCenter.Subscribe<MasterMenuDetailPage>(this, "LOGOUT",
                (sender) =>
                {
                    MessagingCenter.Unsubscribe<Survey.Sections.Survey.SurveyPage>(this, "ShowActiveList");
                    MessagingCenter.Unsubscribe<Survey.Sections.Send.SendPage>(this, "ShowActiveList");
                    MessagingCenter.Unsubscribe<MasterMenuDetailPage>(this, "ShowActiveList");
                    MessagingCenter.Unsubscribe<MasterMenuDetailPage>(this, "LOGOUT");
                }
            );

            // Selects the active-offers section at start-up, before Master is assigned.
            commonMasterPageMenu.SelectSection(activeOffersItem, false);

            Master = new ContentPage {Title = "...", Icon = "TableOfContents.png", Content = commonMasterPageMenu};
        }

        protected override bool OnBackButtonPressed()
        {
            // First throws InvalidOperationException if no section has IsSelected set.
            var selected = _sections.First(x => x.IsSelected);

            var isSurveyCreationPageActive =
                Detail.Navigation.NavigationStack.Any(x => x.GetType() == typeof(SurveyContainerPage));

            // While a survey page is anywhere in the Detail stack, back keeps its default
            // handling.
            if (isSurveyCreationPageActive)
                return base.OnBackButtonPressed();

            // From any other section, back first switches to active offers and returns true so the
            // press is consumed; only from active offers does it fall through to the default.
            if (selected.Name != TextResources.Menu_ActiveOffers)
            {
                MessagingCenter.Send(this, "ShowActiveList");
                return true;
            }

            return base.OnBackButtonPressed();
        }
    }
}
