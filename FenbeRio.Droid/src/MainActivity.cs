using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.Widget;
using Qualeria.DroidCommon.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace FenbeRio.Droid
{
    /// <summary>
    /// The screen the app lives on: the Forms app in the drawer activity's content frame, so the
    /// drawer's send, sync, settings, message box and logout stay at hand. Without a logged-in user
    /// there is no database to show, so the logged-out screen opens instead.
    /// </summary>
    [Activity(Label = "@string/app_name")]
    public class MainActivity : NavigationDrawerActivity
    {
        private Page _formsPage;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            if (EmptyUser)
            {
                var intent = new Intent(this, typeof(LoggedOutActivity));
                intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
                StartActivity(intent);
                return;
            }
            // The drawer activity leaves the header unfilled on a deep-link start (the USERNAME
            // extra); StartupActivity has logged the linked user in by now, so it is filled here.
            if (OpenedFromDeepLink()) SetMainMenuContent();

            Forms.Init(this, bundle);
            var app = new App();
            _formsPage = app.MainPage;
            ReplaceMainFragment(_formsPage.CreateSupportFragment(this));
        }

        /// <summary>
        /// An open drawer closes first; then the Forms page takes Back (its menu returns to the
        /// active offers, a pushed page pops); only then does Back leave the app.
        /// </summary>
        public override void OnBackPressed()
        {
            var drawerOpen = FindViewById<DrawerLayout>(Qualeria.DroidCommon.Resource.Id.drawer_layout).IsDrawerOpen(GravityCompat.Start);
            if (!drawerOpen && _formsPage != null && _formsPage.SendBackButtonPressed())
            {
                return;
            }
            base.OnBackPressed();
        }
    }
}
