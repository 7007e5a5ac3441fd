using System;
using FenbeRio.CostLines.Model;
using FenbeRio.Localization;
using FenbeRio.Pages.Common;
using FenbeRio.Pages.Survey.Sections.CostLines;
using FenbeRio.Pages.Survey.Sections.Customer;
using FenbeRio.Pages.Survey.Sections.Customer.CustomerList;
using FenbeRio.Pages.Survey.Sections.Images;
using FenbeRio.Pages.Survey.Sections.Images.Paint;
using FenbeRio.Pages.Survey.Sections.Inspection;
using FenbeRio.Pages.Survey.Sections.Send;
using FenbeRio.Pages.Templates;
using Xamarin.Forms;

namespace FenbeRio.Pages
{
    /// <summary>
    /// One survey: a row of section titles and the chosen section below them. A section is built
    /// afresh each time its title is tapped; the one left gets Exit (its save), the one shown Show.
    /// The navigation messages the sections send are answered here while the page is showing.
    /// </summary>
    public class SurveyContainerPage : ContentPage
    {
        private readonly Guid _surveyId;
        private readonly ContentView _sectionHost = new ContentView { VerticalOptions = LayoutOptions.FillAndExpand };

        public SurveyContainerPage(Guid surveyId)
        {
            _surveyId = surveyId;
            Title = TextResources.Section_Survey;

            var sections = new (string Name, Func<View> Create)[]
            {
                (TextResources.Section_Survey, () => new Survey.Sections.Survey.SurveyPage(surveyId)),
                (TextResources.Section_Customer, () => new CustomerView(surveyId)),
                (TextResources.Section_CostLines, () => new CostLinesPage(surveyId)),
                (TextResources.Section_Images, () => new ImagesPage(surveyId)),
                (TextResources.Section_Inspection, () => new InspectionPage(surveyId)),
                (TextResources.Section_Send, () => new SendPage(surveyId))
            };

            var titles = new StackLayout { Orientation = StackOrientation.Horizontal };
            foreach (var section in sections)
            {
                var button = new Button { Text = section.Name };
                button.Clicked += (sender, e) =>
                {
                    Title = section.Name;
                    ShowSection(section.Create);
                };
                titles.Children.Add(button);
            }

            // The shown section saves before the template page reads the survey it writes back.
            ToolbarItems.Add(new ToolbarItem(TextResources.Section_Template, null, () =>
            {
                (_sectionHost.Content as CommonView)?.Exit?.Invoke();
                Navigation.PushAsync(new TemplatesPage(_surveyId));
            }));

            Content = new StackLayout
            {
                Children =
                {
                    new ScrollView { Orientation = ScrollOrientation.Horizontal, Content = titles },
                    _sectionHost
                }
            };

            ShowSection(sections[0].Create);
        }

        /// <summary>
        /// The section left saves before the next one is built, so the next one reads its edits.
        /// </summary>
        private void ShowSection(Func<View> create)
        {
            (_sectionHost.Content as CommonView)?.Exit?.Invoke();
            var section = create();
            _sectionHost.Content = section;
            (section as CommonView)?.RaiseShow();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            MessagingCenter.Subscribe<CustomerViewModel>(this, "GoToCustomerPickerMessage",
                sender => Navigation.PushAsync(new CustomerListPage()));
            MessagingCenter.Subscribe<CostLinesPageViewModel, SurveyCostline>(this, "EditCostLine",
                (sender, costLine) => Navigation.PushAsync(new EditCostLinePage(costLine)));
            MessagingCenter.Subscribe<ImagesPageViewModel, Guid>(this, "GoToImageDrawing",
                (sender, imageId) => Device.BeginInvokeOnMainThread(() => Navigation.PushAsync(new PaintPage(imageId))));
        }

        /// <summary>
        /// Left for a page pushed on top or closed: the shown section saves.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            MessagingCenter.Unsubscribe<CustomerViewModel>(this, "GoToCustomerPickerMessage");
            MessagingCenter.Unsubscribe<CostLinesPageViewModel, SurveyCostline>(this, "EditCostLine");
            MessagingCenter.Unsubscribe<ImagesPageViewModel, Guid>(this, "GoToImageDrawing");

            (_sectionHost.Content as CommonView)?.Exit?.Invoke();
        }
    }
}
