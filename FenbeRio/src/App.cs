using System;
using System.Threading.Tasks;
using Autofac;
using FenbeRio.DbMigrations;
using FenbeRio.Helpers;
using FenbeRio.Localization;
using FenbeRio.Pages;
using Qualeria.MobileBackend;
using Qualeria.MobileBackend.Services;
using Qualeria.MobileBackend.Services.Identity;
using TinyMessenger;
using Xamarin.Forms;

namespace FenbeRio
{
    /// <summary>
    /// The Forms application; its assembly is the one AutofacConfiguration scans.
    /// </summary>
    public class App : Application
    {
        public App()
        {
            TextResources.Culture = DependencyService.Get<ILocalize>().GetCurrentCultureInfo();

            var dbInit = AutoFac.Container.Resolve<DbInit>();
            dbInit.CreateDatabaseWithCheck();
            AutoFac.Container.Resolve<IUpdateService>().Update();

            // Contacts, company and countries are fetched off the UI thread; the pages read what
            // is stored meanwhile.
            if (AutoFac.Container.Resolve<IOnlineService>().IsOnline)
            {
                Task.Run(() =>
                {
                    try
                    {
                        // Countries first: a new customer's address takes its country from them.
                        dbInit.RefreshDictionaries();
                        dbInit.RefreshData();
                    }
                    catch (Exception ex)
                    {
                        AutoFac.Container.Resolve<IInsightWrapper>().Log(Severity.Error, ex);
                    }
                });
            }

            MessagingCenter.Subscribe<MasterMenuDetailPage>(this, "LOGOUT", sender =>
            {
                MessagingCenter.Unsubscribe<MasterMenuDetailPage>(this, "LOGOUT");
                AutoFac.Container.Resolve<ILogonService>().Logout();
                AutoFac.Container.Resolve<ITinyMessengerHub>().Publish(new LogoutMessage(this));
            });

            MainPage = new MasterMenuDetailPage();
        }

        /// <summary>
        /// True when the device is online; otherwise tells the user so and gives false.
        /// </summary>
        public static async Task<bool> IsConnectionWithErrorPopup()
        {
            if (AutoFac.Container.Resolve<IConnectivityService>().IsOnline)
                return true;

            await Current.MainPage.DisplayAlert(null, TextResources.NoConnectionMessage, TextResources.Ok);
            return false;
        }
    }
}
