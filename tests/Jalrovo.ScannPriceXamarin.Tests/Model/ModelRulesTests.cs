/*
 * Checks the Product phrase and visibility rules, Beacon storage through ScannPriceDataBase on an
 * in-memory SQLite connection, and CartProduct's derived total. The constructor sets pt-BR as the
 * culture, so every money check expects a decimal comma.
 */
using Jalrovo.ScannPriceXamarin.Mobile.DB;
using Jalrovo.ScannPriceXamarin.Model;
using SQLite;
using System.Globalization;
using Xunit;

namespace Jalrovo.ScannPriceXamarin.Tests.Model
{
    public class ModelRulesTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test runs in pt-BR.
        /// </summary>
        public ModelRulesTests()
        {
            // The app runs in pt-BR (ILocalize), so prices print with a decimal comma.
            CultureInfo.CurrentCulture = new CultureInfo("pt-BR");
        }

        [Fact]
        public void ProductSavingsPhrasesShowPerUnitThenForTheQuantity()
        {
            // Builds the per-kg phrase from UnitReference and ValueReference, and the savings
            // phrase from SaveMoneyKG and SaveMoneyAmount.
            var product = new Product { UnitReference = "kg", ValueReference = 12.5m, SaveMoneyKG = 1.2m, SaveMoneyAmount = 3m };

            Assert.Equal("Preço por kg: 12,50", product.PhraseReferenceValue);
            Assert.Equal("Economize R$ 1,20 por kg ou R$ 3,00 na quantidade", product.PhraseSaveMoneyResult);

            // A zero amount saving drops the "na quantidade" clause and leaves only the per-kg
            // part.
            product.SaveMoneyAmount = 0;
            Assert.Equal("Economize R$ 1,20 por kg", product.PhraseSaveMoneyResult);
        }

        [Fact]
        public void ProductPhrasesHideWithoutAReferenceValueOrUnit()
        {
            // A zero reference value hides every phrase, even with a unit and savings set, and the
            // savings phrase becomes empty.
            var product = new Product { UnitReference = "kg", ValueReference = 0, SaveMoneyKG = 1.2m, SaveMoneyAmount = 3m };
            Assert.False(product.CanShowPhraseReferenceValue);
            Assert.False(product.CanShowPhraseSaveMoneyKG);
            Assert.False(product.CanShowSaveMoneyAmount);
            Assert.Equal(string.Empty, product.PhraseSaveMoneyResult);

            product = new Product { UnitReference = null, ValueReference = 5, SaveMoneyKG = 1.2m };
            Assert.False(product.CanShowPhraseSaveMoneyKG);
            Assert.False(new Product().CanShowValue);
        }

        [Fact]
        public void ABeaconIsStoredWithItsOwnIdBesideTheRowsId()
        {
            // The ":memory:" database starts empty, so Single proves that SaveItem wrote exactly
            // one row.
            var beacons = new ScannPriceDataBase<Beacon>(new SQLiteConnection(":memory:"));
            beacons.SaveItem(new Beacon { IDBeacon = "b9407f30", Distance = "1.5" });
            var stored = Assert.Single(beacons.GetItems());
            Assert.Equal(("b9407f30", "1.5"), (stored.IDBeacon, stored.Distance));
        }

        [Fact]
        public void CartProductTotalIsAmountTimesUnitPriceAndFollowsBoth()
        {
            var line = new CartProduct { Amount = 3, ValueUnitary = 2.5m };
            var changed = new System.Collections.Generic.List<string>();
            line.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            // 3 × 2,5 = 7,5.
            Assert.Equal(7.5m, line.TotalAmount);

            // Raising Amount to 4 recomputes the total (4 × 2,5 = 10) and raises PropertyChanged
            // for TotalAmount.
            line.Amount = 4;
            Assert.Equal(10m, line.TotalAmount);
            Assert.Contains("TotalAmount", changed);

            // A null unit price counts as a total of 0 rather than throwing.
            line.ValueUnitary = null;
            Assert.Equal(0m, line.TotalAmount);
        }
    }
}
