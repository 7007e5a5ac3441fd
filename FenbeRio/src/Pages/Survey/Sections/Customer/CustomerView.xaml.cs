using System;
using FenbeRio.Pages.Common;

namespace FenbeRio.Pages.Survey.Sections.Customer
{
    /// <summary>
    /// The survey's customer section: pick, create or edit the customer and reach them.
    /// </summary>
    public partial class CustomerView : CommonView
    {
        private readonly CustomerViewModel ViewModel;

        public CustomerView(Guid surveyId)
        {
            InitializeComponent();

            ViewModel = new CustomerViewModel(surveyId);
            BindingContext = ViewModel;

            // The customer is saved whenever the section is left.
            Exit = ViewModel.Save;
        }

        private void ClearSelectedCustomer(object sender, EventArgs e)
        {
            ViewModel.ClearSelectedCustomer();
        }
    }
}
