using System;
using FenbeRio.DataModel;
using Qualeria.MobileBackend;
using Qualeria.MobileBackend.DAL;
using Xunit;

namespace FenbeRio.Tests
{
    /// <summary>Issue 6: the start on the phone and the main screen's lists.</summary>
    public class StartTests
    {
        private static void FirstRunSignedIn()
        {
            var screen = TestDevice.Start(backend: true, user: "anna", password: "anna-pass", deepLink: true);
            Assert.Contains("[GrantPermissionsActivity]", screen);
            Assert.Contains("[Allow]", screen);
            screen = TestDevice.Tap("Allow");
            Assert.Contains("[MainActivity]", screen);
            var surveys = AutoFac.Resolve<IRepositoryService>();
            surveys.AddNew(new Survey { Id = Guid.NewGuid(), Title = "Roof at Storgata 1", Date = DateTime.Now });
            surveys.AddNew(new Survey { Id = Guid.NewGuid(), Title = "Old garage", Date = DateTime.Now, IsArchived = true });
        }

        [Fact]
        public void LauncherStartShowsTheMenuAndTheActiveOffersFromTheDatabase()
        {
            FirstRunSignedIn();
            var screen = TestDevice.Relaunch();
            Assert.Contains("[MainActivity]", screen);
            Assert.Contains("menu: ContentPage", screen);
            Assert.Contains("- Archive", screen);
            Assert.Contains("page: ListPage \"Active offers\"", screen);
            Assert.Contains("- Roof at Storgata 1", screen);
            Assert.DoesNotContain("Old garage", screen);
        }

        [Fact]
        public void ADeniedPermissionIsAskedForAgainAtTheNextLaunch()
        {
            var screen = TestDevice.Start(user: "anna", password: "anna-pass");
            Assert.Contains("[GrantPermissionsActivity]", screen);
            TestDevice.Tap("Deny");
            screen = TestDevice.Relaunch();
            Assert.Contains("[GrantPermissionsActivity]", screen);
            Assert.Contains("[Allow]", screen);
        }

        [Fact]
        public void ArchiveShowsTheArchivedOffers()
        {
            FirstRunSignedIn();
            var screen = TestDevice.Tap("Archive");
            Assert.Contains("page: ListPage \"Archive\"", screen);
            Assert.Contains("- Old garage", screen);
            Assert.DoesNotContain("Roof at Storgata 1", screen);
        }
    }
}
