using System;
using System.Linq;
using FenbeRio.DataModel;
using Qualeria.MobileBackend;
using Qualeria.MobileBackend.DAL;
using Xunit;

namespace FenbeRio.Tests
{
    /// <summary>Issue 7: the survey container, the survey data page and the inspection contacts.</summary>
    public class SurveyTests
    {
        private static IRepositoryService Db => AutoFac.Resolve<IRepositoryService>();

        private static string AddNew(Survey archived = null)
        {
            TestDevice.Start(backend: true, user: "anna", password: "anna-pass", deepLink: true);
            TestDevice.Tap("Allow");
            if (archived != null) Db.AddNew(archived);
            return archived == null ? TestDevice.Tap("Add new") : TestDevice.Tap("Archive");
        }

        private static Survey Stored() => Db.Load<Survey>().Single();

        [Fact]
        public void AddNewCreatesTheSurveyAndEachSectionOpens()
        {
            var screen = AddNew();
            Assert.Contains("page: SurveyContainerPage \"Survey\"", screen);
            Assert.Contains("Entry \"Title\"", screen);
            Assert.NotEqual(Guid.Empty, Stored().Id);
            foreach (var section in new[] { "Customer", "Cost lines", "Images", "Inspection", "Send", "Survey" })
                Assert.Contains("page: SurveyContainerPage \"" + section + "\"", TestDevice.Tap(section));
            Assert.Contains("page: TemplatesPage", TestDevice.Tap("Offer template"));
            Assert.DoesNotContain(TestDevice.Output, line => line.StartsWith("crash"));
        }

        [Fact]
        public void SurveyDataIsSavedWhenTheContainerCloses()
        {
            AddNew();
            TestDevice.Type("Title", "Roof repair");
            TestDevice.Type("Address", "Storgata 5");
            TestDevice.Type("Expiration date", "2027-02-01");
            TestDevice.Type("Note", "Leaks at the chimney");
            var screen = TestDevice.Back();
            Assert.Contains("- Roof repair | Storgata 5", screen);
            var survey = Stored();
            Assert.Equal(("Roof repair", "Storgata 5", "Leaks at the chimney"), (survey.Title, survey.SurveyAddress, survey.NoteText));
            Assert.Equal(new DateTime(2027, 2, 1), survey.ExpirationDate);
        }

        [Fact]
        public void DeleteForeverRemovesTheSurveyOnlyWhenConfirmed()
        {
            AddNew();
            TestDevice.Tap("Delete");
            Assert.Contains(TestDevice.Output, line => line.Contains("Delete this survey for good?"));
            TestDevice.Tap("Cancel");
            Assert.Single(Db.Load<Survey>());
            TestDevice.Tap("Delete");
            var screen = TestDevice.Tap("Ok");
            Assert.Contains("page: ListPage \"Active offers\"", screen);
            Assert.Empty(Db.Load<Survey>());
        }

        [Fact]
        public void MoveBackToActiveTakesAnArchivedSurveyBackToTheActiveList()
        {
            AddNew(new Survey { Id = Guid.NewGuid(), Title = "Old garage", Date = DateTime.Now, IsArchived = true });
            TestDevice.Tap("Old garage");
            var screen = TestDevice.Tap("Move back to active");
            Assert.Contains("page: ListPage \"Active offers\"", screen);
            Assert.Contains("- Old garage", screen);
            Assert.False(Stored().IsArchived);
            Assert.DoesNotContain("Move back to active", TestDevice.Tap("Old garage"));
        }

        [Fact]
        public void InspectionRowsAreAddedEditedAndDeleted()
        {
            AddNew();
            TestDevice.Tap("Inspection");
            TestDevice.Tap("Legg til");
            TestDevice.Type("Navn", "Ola Nordmann");
            TestDevice.Type("Rolle", "Owner");
            TestDevice.Tap("Legg til");
            TestDevice.Tap("Survey");
            var rows = Db.Load<Inspection>();
            Assert.Equal(2, rows.Select(x => x.Id).Distinct().Count());
            Assert.Contains(rows, x => x.Name == "Ola Nordmann" && x.Role == "Owner" && x.SurveyId == Stored().Id);
            var screen = TestDevice.Tap("Inspection");
            Assert.Contains("Entry \"Navn\": Ola Nordmann", screen);
            screen = TestDevice.Tap("Delete", 2);
            Assert.DoesNotContain("Ola Nordmann", screen);
            Assert.Equal(rows.Single(x => x.Name == null).Id, Db.Load<Inspection>().Single().Id);
        }
    }
}
