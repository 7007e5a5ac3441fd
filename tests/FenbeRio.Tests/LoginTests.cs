using System.Net;
using Android.App;
using Android.Net;
using Qualeria.DroidCommon.Services;
using Qualeria.MobileBackend;
using Qualeria.MobileBackend.Utils;
using Xunit;

namespace FenbeRio.Tests
{
    /// <summary>Issue 13: log in, log out and the deep-link start.</summary>
    public class LoginTests
    {
        private const string NoLicence = "This account has no valid licence for this app.";

        private static ILogOnCredentialsService Credentials => AutoFac.Resolve<ILogOnCredentialsService>();

        [Fact]
        public void DeepLinkStartForADeviceAccountEndsOnTheMainScreenWithTheUserInfoStored()
        {
            TestDevice.Start(backend: true, user: "anna", password: "anna-pass", deepLink: true);
            var screen = TestDevice.Tap("Allow");
            Assert.Contains("[MainActivity]", screen);
            Assert.Contains("page: ListPage \"Active offers\"", screen);
            Assert.Equal("anna", Credentials.GetLocalUsername());
            var user = Credentials.GetUserInfo();
            Assert.Equal("Anna Berg", user.Name);
            Assert.Equal("Fjordbygg AS", user.CompanyName);
        }

        [Theory]
        [InlineData("Logout")]
        [InlineData("toolbar", "Log out")]
        public void LogOutFromTheMenuOrTheDrawerOpensLoggedOutActivityWithNoLocalUser(params string[] taps)
        {
            TestDevice.Start(backend: true, user: "anna", password: "anna-pass", deepLink: true);
            TestDevice.Tap("Allow");
            var screen = "";
            foreach (var tap in taps) screen = TestDevice.Tap(tap);
            Assert.Contains("[LoggedOutActivity]", screen);
            Assert.Contains("Choose account", screen);
            Assert.Null(Credentials.GetLocalUsername());
            Assert.Null(Credentials.GetUserInfo());
            Assert.Contains("[LoggedOutActivity]", TestDevice.Relaunch());
        }

        [Fact]
        public void TheLoginFlowPicksTheAccountAndEndsAtTheLicenceRefusal()
        {
            TestDevice.Start(backend: true, user: "anna", password: "anna-pass");
            var screen = TestDevice.Tap("Allow");
            Assert.Contains("[LoggedOutActivity]", screen);
            Assert.Contains("Choose account [Add account] items: A anna", screen);

            AndroidDevice.SetConnectivity(null);
            Assert.Contains("You must be online to log in with this account.", TestDevice.Tap("anna"));
            Assert.Contains("Choose account", TestDevice.Tap("OK"));
            AndroidDevice.SetConnectivity(ConnectivityType.Wifi);

            screen = TestDevice.Tap("anna");
            Assert.Contains(NoLicence, screen);
            Assert.Contains("authenticator: sign-in of anna", TestDevice.Output);
            Assert.Null(Credentials.GetLocalUsername());
            Assert.Contains("Choose account", TestDevice.Tap("OK"));
        }

        [Fact]
        public void ASignInTheAuthenticatorRefusesLeavesNoUserForTheNextStart()
        {
            TestDevice.Start(backend: true, user: "ola", password: "not-olas-password");
            TestDevice.Tap("Allow");
            TestDevice.Tap("ola");
            Assert.Contains("authenticator: sign-in of ola refused (400)", TestDevice.Output);
            Assert.Null(Credentials.GetLocalUsername());
            Assert.Contains("Choose account", TestDevice.Relaunch());
        }

        [Fact]
        public void ADeepLinkToAnotherUserStoresThatUsersOwnInfo()
        {
            TestDevice.Start(backend: true, user: "anna", password: "anna-pass", deepLink: true);
            TestDevice.Tap("Allow");
            AndroidDevice.AddAccount("ola", "ola-pass", "no.qualeria.account");
            TestDevice.Relaunch("ola");
            Assert.Equal("ola", Credentials.GetLocalUsername());
            Assert.Equal("Ola Nordmann", Credentials.GetUserInfo().Name);
        }

        [Fact]
        public void LogonWithAWrongPasswordIsRefusedAndTheRightOneSavesTheUser()
        {
            TestDevice.Start(backend: true);
            var logon = AutoFac.Resolve<IDroidLogonService>();
            var refused = Assert.Throws<LogonException>(() => logon.Logon("anna", "wrong"));
            Assert.Equal(HttpStatusCode.Unauthorized, refused.StatusCode);
            Assert.Null(Credentials.GetLocalUsername());

            Assert.False(string.IsNullOrEmpty(logon.Logon("anna", "anna-pass").SecurityToken));
            Assert.Equal("anna", Credentials.GetLocalUsername());
        }

        /// <summary>
        /// The authenticator app: with no account on the phone the flow hands off to it and ends (it adds the account
        /// for the next start); when the device's password no longer signs in, its sign-in screen answers 3323 and
        /// the flow tries again with the saved user.
        /// </summary>
        [Fact]
        public void TheAuthenticatorAddsTheMissingAccountAndAStaleSignInIsTriedAgain()
        {
            TestDevice.Start(backend: true, user: "anna", password: "anna-pass", accountOnDevice: false);
            Assert.Contains("(no activity)", TestDevice.Tap("Allow"));
            Assert.Contains("account added: anna", TestDevice.Output);
            Assert.Contains("items: A anna", TestDevice.Relaunch());

            AndroidDevice.AddAccount("anna", "old-pass", "no.qualeria.account");
            var screen = TestDevice.Tap("anna");
            Assert.Contains("authenticator: sign-in of anna refused (400)", TestDevice.Output);
            Assert.Contains("[LoggedOutActivity]", screen);
            Assert.Contains(NoLicence, screen);
            Assert.Null(Credentials.GetLocalUsername());
        }
    }
}
