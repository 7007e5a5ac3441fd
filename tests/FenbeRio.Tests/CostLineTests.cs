using System;
using System.Linq;
using FenbeRio.CostLines.Model;
using FenbeRio.Supplier;
using Qualeria.MobileBackend;
using Qualeria.MobileBackend.DAL;
using Xunit;

namespace FenbeRio.Tests
{
    /// <summary>Issue 9: the survey's cost lines, products picked into them, a supplier's products imported from the menu.</summary>
    public class CostLineTests
    {
        private static IRepositoryService Db => AutoFac.Resolve<IRepositoryService>();

        private static string Today => DateTime.Now.ToString("dd.MM.yyyy");

        /// <summary>Signed in on a new phone with the backend stand-in, at the import page; optionally the company's supplier imported.</summary>
        private static string ImportPage(bool import = false)
        {
            TestDevice.Start(backend: true, user: "anna", password: "anna-pass", deepLink: true);
            TestDevice.Tap("Allow");
            var screen = TestDevice.Tap("Import products");
            if (!import) return screen;
            TestDevice.Tap("Byggvarehuset AS");
            return TestDevice.Tap("Import products");
        }

        /// <summary>A new survey "Roof" at its cost lines.</summary>
        private static void CostLines(bool import = false)
        {
            ImportPage(import);
            TestDevice.Tap("Active offers");
            TestDevice.Tap("Add new");
            TestDevice.Type("Title", "Roof");
            TestDevice.Tap("Cost lines");
        }

        [Fact]
        public void AnEmptyLineGetsAPriceAndAnAmountAndTheTotalFollows()
        {
            CostLines();
            TestDevice.Tap("Add empty line");
            TestDevice.Tap("Amount");
            TestDevice.Type("Price", "12.5");
            Assert.Contains("Label \"12.50\"", TestDevice.Tap("Ok"));
            var screen = TestDevice.Type("Amount", "3");
            Assert.Contains("Entry \"Amount\": 3 | 12.50 |", screen);
            Assert.Contains("Label \"37.50\"", screen);

            TestDevice.Back();
            var line = Db.Load<SurveyCostline>().Single();
            Assert.Equal((12.5m, 3m, 1), (line.Price, line.Amount, line.Pos));
            Assert.Equal(37.5m, Db.Load<SurveyCostlineGroup>().Single().GroupTotal);
            Assert.Equal(2, Db.Load<SurveyResource>(x => x.CostlineId == line.Id).Count);
        }

        [Fact]
        public void TwoProductsOfAnImportedSupplierArePickedIntoTheSurvey()
        {
            CostLines(import: true);
            TestDevice.Tap("Add from list");
            var screen = TestDevice.Type("Pick supplier", "Byggvarehuset AS");
            Assert.Contains("- Konstruksjonsvirke 48x98 | 37.80 | Switch: off", screen);
            TestDevice.Tap("Kledning");
            Assert.Contains("- Kledning 19x148 | 31.00 | Switch: on", TestDevice.Tap("Terrasseskrue"));

            screen = TestDevice.Tap("Add to offer");
            Assert.Contains("Entry \"Name\": Kledning 19x148 | Entry \"Unit\": m | Entry \"Dimension\": 19x148 | Amount | Entry \"Amount\": 1 | 31.00", screen);
            Assert.Contains("Entry \"Name\": Terrasseskrue 4,2x55 (250 stk)", screen);
            Assert.DoesNotContain("Konstruksjonsvirke", screen);
            Assert.Contains("Label \"320.00\"", screen);
            Assert.Equal(new[] { "Kledning 19x148", "Terrasseskrue 4,2x55 (250 stk)" }, Db.Load<SurveyCostline>().OrderBy(x => x.Pos).Select(x => x.Name));
            Assert.Equal(4, Db.Load<SurveyResource>().Count);
        }

        [Fact]
        public void AnEditedLineIsKeptWhenTheSurveyIsOpenedAgain()
        {
            CostLines();
            TestDevice.Tap("Add empty line");
            TestDevice.Type("Name", "Takrenne");
            Assert.Contains("page: EditCostLinePage \"Takrenne\"", TestDevice.Tap("Amount"));
            TestDevice.Type("Price", "99");
            TestDevice.Tap("Ok");

            TestDevice.Back();
            TestDevice.Tap("Roof");
            var screen = TestDevice.Tap("Cost lines");
            Assert.Contains("Entry \"Name\": Takrenne | Entry \"Unit\":  | Entry \"Dimension\":  | Amount | Entry \"Amount\": 1 | 99.00", screen);
            Assert.Contains("Label \"99.00\"", screen);
            Assert.Equal(99m, Db.Get<SurveyCostline>(x => x.Name == "Takrenne").Price);
        }

        [Fact]
        public void ADeletedLineLeavesTheListTheTotalAndTheDatabase()
        {
            CostLines(import: true);
            TestDevice.Tap("Add from list");
            TestDevice.Tap("Kledning");
            TestDevice.Tap("Terrasseskrue");
            TestDevice.Tap("Add to offer");
            // The first "Delete" is the first (newest) line's button.
            var screen = TestDevice.Tap("Delete");
            Assert.DoesNotContain("Terrasseskrue", screen);
            Assert.Contains("Label \"31.00\"", screen);
            var kept = Db.Load<SurveyCostline>().Single();
            Assert.Equal("Kledning 19x148", kept.Name);
            Assert.All(Db.Load<SurveyResource>(), x => Assert.Equal(kept.Id, x.CostlineId));
        }

        [Fact]
        public void ASuppliersProductsAreImportedFromTheMenu()
        {
            var screen = ImportPage();
            Assert.Contains("page: ProductsImportPage \"Import products\"", screen);
            Assert.Contains("- Byggvarehuset AS | Switch: off", screen);
            Assert.DoesNotContain("Takshop", screen);
            Assert.Contains("- Byggvarehuset AS | Switch: on", TestDevice.Tap("Byggvarehuset AS"));

            screen = TestDevice.Tap("Import products");
            Assert.Contains("- Byggvarehuset AS | " + Today + " | Switch: off", screen);
            Assert.Equal(Today, Db.Load<SupplierItem>().Single().LastDownloadDate?.ToString("dd.MM.yyyy"));
            Assert.Equal(2, Db.Load<ProductGroupItem>().Count);
            Assert.Equal(new[] { "1001", "1002", "2001" }, Db.Load<ProductItem>().Select(x => x.ItemNumber).OrderBy(x => x));
        }

        [Fact]
        public void WithTheBackendDownAnImportFailsAndTheImportedSuppliersShow()
        {
            ImportPage(import: true);
            TestDevice.Backend.Dispose();
            TestDevice.Tap("Byggvarehuset AS");
            Assert.Contains("- Byggvarehuset AS | " + Today + " | Switch: off", TestDevice.Tap("Import products"));
            Assert.DoesNotContain(TestDevice.Output, x => x.StartsWith("crash"));
        }

        [Fact]
        public void TheProductListShowsAPageAtATimeAndFollowsTheSearch()
        {
            CostLines();
            var group = Guid.NewGuid();
            for (var i = 1; i <= 60; i++)
                Db.AddNew(new ProductItem { AggregateId = Guid.NewGuid(), GroupId = group, Name = "Skrue " + i.ToString("00"), Price = i });
            Func<string, int> rows = s => s.Split('\n').Count(x => x.Contains("| Switch: "));

            // The first page shows; its last row appearing loads the next one.
            Assert.Equal(50, rows(TestDevice.Tap("Add from list")));
            Assert.Equal(60, rows(TestDevice.Screen()));

            var screen = TestDevice.Type("Search", "skrue 07");
            Assert.Equal(1, rows(screen));
            Assert.Contains("- Skrue 07 | 7.00 | Switch: off", screen);
        }
    }
}
