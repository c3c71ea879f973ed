using System.Linq;
using Jalrovo.ScannPriceXamarin.Mobile.Pages;
using StandIn;
using Xunit;

namespace Jalrovo.ScannPriceXamarin.Tests.App
{
    /// <summary>
    /// The start: the phone launches the app, which opens on the home page.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class StartTests
    {
        private readonly AppFixture _app;

        public StartTests(AppFixture app)
        {
            _app = app;
        }

        [Fact]
        public void TheAppOpensOnTheHomePageWithTheMenuAndTheStoresOffers()
        {
            var menu = Phone.Run(() => Screen.Pages.OfType<MenuPage>().Single().Menu.ItemsSource.Cast<MenuItem>().Select(item => item.Title).ToList());
            Assert.Equal(new[] { "Ofertas", "Consulta de preço", "Carrinho", "Listas de compras" }, menu.Take(4));

            var screen = _app.StartScreen;
            Assert.Equal("== Ofertas", screen[0]);
            // The seed's sectors with offers in force, the day's offers first.
            var shown = screen.Where(line => line == line.ToUpperInvariant() && line.Any(char.IsLetter) && !line.StartsWith("R$")).ToList();
            Assert.Equal(new[] { "OFERTAS DO DIA", "BEBIDAS", "MERCEARIA" }, shown);
        }
    }
}
