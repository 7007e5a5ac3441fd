using System;
using FenbeRio.Pages.Common;
using Xamarin.Forms;

namespace FenbeRio.Pages.Survey.Sections.Inspection
{
    /// <summary>
    /// The people met at the survey's inspection: rows are added, edited in place and deleted;
    /// edits are saved when the section is left.
    /// </summary>
    public partial class InspectionPage : CommonView
    {
        readonly InspectionPageViewModel ViewModel;

        public InspectionPage(Guid surveyId)
        {
            InitializeComponent();

            ViewModel = new InspectionPageViewModel(surveyId);
            BindingContext = ViewModel;

            Show += ViewModel.LoadData;
            Exit = ViewModel.Save;
        }

        void Add(object sender, EventArgs e)
        {
            ViewModel.Add();
        }

        void Delete(object sender, EventArgs e)
        {
            ViewModel.Delete((InspectionViewModel)((BindableObject)sender).BindingContext);
        }
    }
}
