using System.Linq;
using Autofac;
using Qualeria.MobileBackend;
using Qualeria.MobileBackend.DAL;
using Qualeria.MobileBackend.Services.Identity;
using Xamarin.Forms;

namespace FenbeRio.Pages.Survey.Sections.UserData
{
    /// <summary>
    /// The logged-on user and the user's company, as last fetched from the backend.
    /// </summary>
    public partial class UserDataView : ContentPage
    {
        /// <summary>
        /// The menu opens it with false; nothing opens it with true.
        /// </summary>
        public UserDataView(bool inSurvey)
        {
            InitializeComponent();

            var user = AutoFac.Container.Resolve<ILastLoggedOnUser>().GetLastLoggedOnUser();
            UserName.Text = user?.Name;
            UserEmail.Text = user?.Email;
            CompanyName.Text = user?.CompanyName;

            // The company row is stored by the refresh at start; without it only the user is shown.
            var repositoryService = AutoFac.Container.Resolve<IRepositoryService>();
            var company = repositoryService.Load<Company.Company>().FirstOrDefault();
            if (company != null)
            {
                CompanyName.Text = company.CompanyName;
                OrganizationNumber.Text = company.OrganizationNumber.ToString();
                CompanyPhone.Text = company.CompanyPhone;
                var address = repositoryService.Load<Company.CompanyAddress>(x => x.CompanyId == company.CompanyId).FirstOrDefault();
                if (address != null)
                {
                    CompanyAddress.Text = address.StreetName + " " + address.BuildingNumber + ", " + address.PostalZone + " " + address.CityName;
                }
            }
        }
    }
}
