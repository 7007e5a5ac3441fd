using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using FenbeRio.Contact;
using Qualeria.MobileBackend;
using Qualeria.MobileBackend.DAL;
using Qualeria.MobileBackend.Services;
using Xamarin.Forms;

namespace FenbeRio.Pages.Survey.Sections.Customer.CustomerList
{
    /// <summary>
    /// The stored contacts by name; a tap chooses one for the survey and goes back.
    /// </summary>
    public partial class CustomerListPage : ContentPage
    {
        public CustomerListPage()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            ContactsList.IsRefreshing = true;

            // Online, the contacts are first brought up to date from the backend, off the UI
            // thread; if that fails the stored ones are shown.
            if (AutoFac.Container.Resolve<IOnlineService>().IsOnline)
            {
                try
                {
                    await Task.Run(() => AutoFac.Container.Resolve<ContactService>().RefreshContacts());
                }
                catch (Exception ex)
                {
                    AutoFac.Container.Resolve<IInsightWrapper>().Log(Severity.Error, ex);
                }
            }

            ContactsList.ItemsSource = AutoFac.Container.Resolve<IRepositoryService>().Load<ContactDb>()
                .Select(x => new KeyValuePair<Guid, string>(x.Id, x.GetName()))
                .OrderBy(x => x.Value).ToList();
            ContactsList.IsRefreshing = false;
        }

        private async void OnContactTapped(object sender, ItemTappedEventArgs e)
        {
            MessagingCenter.Send(this, "CustomerHasBeenChosen", ((KeyValuePair<Guid, string>)e.Item).Key);
            await Navigation.PopAsync();
        }
    }
}
