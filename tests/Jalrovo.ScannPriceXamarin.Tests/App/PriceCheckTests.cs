/*
 * Drives the price check. Open sets the code the phone's scanner returns (null for none) and opens
 * "Consulta de preço". Search types a barcode into txbBarcode and taps Pesquisar. The asserts then
 * read screen text, toasts logged since a mark, and the statistics, points and cart rows the fake
 * store recorded. Tests that alter shared state (the seed JSON's prices, groups or product list,
 * or the app's Qrcode property) change it under a lock on the store, or through Phone.Run, and put
 * it back afterwards, because the fixture is shared by the collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jalrovo.ScannPriceXamarin.Mobile.View;
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Model.statisticmodel;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Services;
using StandIn;
using Xamarin.Forms;
using Xunit;

namespace Jalrovo.ScannPriceXamarin.Tests.App
{
    /// <summary>
    /// The price check: in the store, the menu's "Consulta de preço" opens the scanner; the scanned
    /// or typed barcode shows the product, its similar products and their details.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class PriceCheckTests
    {
        /// <summary>
        /// Barcodes of three seeded products.
        /// </summary>
        private const string Feijao = "7891234500025", Suco = "7891234500063", Cafe = "7891234500056";

        private readonly AppFixture _app;

        public PriceCheckTests(AppFixture app)
        {
            _app = app;
        }

        [Fact]
        public void AScannedBarcodeShowsTheProductItsSimilarProductsSortedAndTheirDetails()
        {
            var user = _app.SignIn();
            // true is the inStore argument.
            _app.AtHome(true);
            var page = Open(Feijao);

            var screen = _app.ScreenText();
            // The six lines starting at the product's name: name, price, per-kg price, the similar
            // header, then the best-buy mark on the first similar product.
            Assert.Equal(new[] { "Feijão Carioca 1kg", "R$ 8,49", "Preço por kg: 8,49", "Produtos similares", "Melhor compra!", "Arroz Branco Tipo 1 5kg" }, screen.SkipWhile(line => line != "Feijão Carioca 1kg").Take(6));
            Assert.Contains("Economize R$ 0,50 por kg ou R$ 2,50 na quantidade", screen);
            Assert.Single(screen, "Melhor compra!");
            // The view records a "products" statistic for this user and earns the gondola-check
            // points action.
            Assert.Contains(_app.Store.Statistics, s => s.Kind == "products" && s.Data is StatPriceConsultation stat && stat.IDUser == user.IDClient && stat.NameProduct == "Feijão Carioca 1kg");
            Assert.Contains(_app.Store.Points, p => p.IDCliente == user.IDClient && p.Acao == "Consultar produto na gôndola");

            // By price (a tap up, the next down), by name, by reference price; two items, so each
            // sort starts from the other order.
            var branco = new[] { "Arroz Branco Tipo 1 5kg", "Arroz Integral 1kg" };
            var integral = branco.Reverse().ToArray();
            // Each pair is the sort tapped and the order expected. Successive "por preço" taps
            // alternate the order, and the alternation carries on across the "por nome" tap: the
            // fourth price tap gives the opposite of the third.
            foreach (var (sort, order) in new[] { ("por preço", integral), ("por preço", branco), ("por preço", integral), ("por nome", branco), ("por preço", branco), ("por preço", integral), ("preço de referência", branco) })
            {
                Ui.Tap(sort);
                Assert.Equal(order, Similar());
            }

            // Tapping the scanned product's own name label opens its details.
            Ui.Tap(Phone.Run(() => Ui.Views(page).OfType<Label>().First(label => label.Text == "Feijão Carioca 1kg")));
            Ui.WaitForPage<SearchProductDetails>();
            Assert.Contains("R$ por unidade 8,49", _app.ScreenText());
            Ui.Back();
            Ui.WaitForPage<SearchProduct>();

            Ui.TapRow(item => ((Product)item).ProductName == "Arroz Branco Tipo 1 5kg");
            var details = Ui.WaitForPage<SearchProductDetails>();
            // Skip(1) drops the first screen line before the name, price and per-unit price.
            Assert.Equal(new[] { "Arroz Branco Tipo 1 5kg", "R$ 24,90", "R$ por unidade 4,98" }, _app.ScreenText().Skip(1));
            // The product has no picture, so the first image falls back to no_image.png.
            Assert.Equal("no_image.png", Phone.Run(() => ((FileImageSource)Ui.Views(details).OfType<Image>().First().Source).File));
            var from = AppFixture.LineCount;
            Ui.TapImage("facebook.png");
            Assert.Contains(AppFixture.LinesSince(from), line => line.StartsWith("facebook share dialog") && line.Contains("og:description=Arroz Branco Tipo 1 5kg por R$24,90"));
            Assert.Contains(_app.Store.Statistics, s => s.Kind == "productsfacebook" && s.Data is StatPriceConsultation stat && stat.IDUser == user.IDClient && stat.IDProduct == 101);
            Ui.TapImage("shopping_cart_icon.png");
            Ui.Tap("Confirmar");
            // The cart row for product 101 carries the 0.5 per-kg saving shown on the price check.
            Assert.Contains(_app.Store.Carts, c => c.IDCart == user.IDClient && c.IDProduct == 101 && c.SaveMoneyKG == 0.5m);
            Assert.Empty(Phone.Run(() => PopupNavigation.PopupStack.ToList()));
        }

        [Fact]
        public void AnUnknownBarcodeAndServerErrorsGiveTheirToastsAndTheManualEntry()
        {
            _app.AtHome(true);
            var mark = AppFixture.LineCount;
            Open("7891234500099");
            Assert.Equal(new[] { "toast (Error): ScannPrice - Produto não encontrado." }, Toasts(mark));
            // Skip(2) passes the top lines; the rest is the not-found message and the empty manual
            // entry field, shown as "<>".
            Assert.Equal(new[] { "Não encontramos o produto de código 7891234500099.", "Digite o código de barras:", "<>", "[Pesquisar]" }, _app.ScreenText().Skip(2));

            // Another store's QR code: 403.
            var qrcode = Phone.Run(() => Mobile.App.Current.Properties["Qrcode"]);
            // Another store's code makes the server answer 403; the original code is put back
            // right after the search.
            Phone.Run(() => Mobile.App.Current.Properties["Qrcode"] = "Store01_99999999999999");
            mark = AppFixture.LineCount;
            Search(Feijao);
            Phone.Run(() => Mobile.App.Current.Properties["Qrcode"] = qrcode);
            Assert.Equal(new[] { "toast (Error): ScannPrice - Verifique se você está conectado ao Wi-Fi do Supermercado." }, Toasts(mark));

            // A broken row (not a product) in the store's data makes the server fail: 500.
            var products = (JArray)_app.Store.Seed["Products"];
            lock (_app.Store)
            {
                // A string token instead of a product object makes the server fail with 500;
                // products.First removes it again in finally.
                products.AddFirst("broken");
            }
            mark = AppFixture.LineCount;
            try
            {
                Search(Feijao);
            }
            finally
            {
                lock (_app.Store)
                {
                    products.First.Remove();
                }
            }
            Assert.Equal(new[] { "toast (Error): :( - Ocorreu um erro em nosso servidor. Tente novamente mais tarde." }, Toasts(mark));

            // Back leaves the price check for the home page, and the app stays open.
            Ui.Back();
            Ui.WaitForPage<Promotions>();
            // The current activity is still MainActivity, so Back did not close the app.
            Assert.Equal("MainActivity", Phone.Run(() => Phone.CurrentActivity?.GetType().Name));
        }

        [Fact]
        public void TheBestBuyNeedsAReferencePriceAndIsTheProductAloneInItsGroup()
        {
            _app.AtHome(true);
            var products = (JArray)_app.Store.Seed["Products"];
            var feijao = products.Single(p => (string)p["Barcod"] == Feijao);
            var extraforte = products.Single(p => (int)p["IDProduct"] == 107);
            try
            {
                // The beans without a reference price: the cheapest similar product is the best buy.
                lock (_app.Store)
                {
                    // A reference price of 0 means no reference, so the cheapest similar product
                    // becomes the best buy.
                    feijao["ValueReference"] = 0;
                }
                Open(Feijao);
                var screen = _app.ScreenText();
                Assert.Equal(new[] { "Produtos similares", "Melhor compra!", "Arroz Branco Tipo 1 5kg" }, screen.SkipWhile(line => line != "Produtos similares").Take(3));
                Assert.Single(screen, "Melhor compra!");

                // The coffee with no similar product left in its group is the best buy.
                lock (_app.Store)
                {
                    // Moving product 107 out to group 99 leaves the coffee alone in its group.
                    extraforte["Group"] = 99;
                }
                Open(Cafe);
                screen = _app.ScreenText();
                // 15,90 for 500 g gives 31,80 per kg.
                Assert.Equal(new[] { "Café Torrado e Moído 500g", "R$ 15,90", "Preço por kg: 31,80" }, screen.SkipWhile(line => line != "Café Torrado e Moído 500g").Take(3));
                Assert.Single(screen, "Melhor compra!");
            }
            finally
            {
                lock (_app.Store)
                {
                    // Writes fixed values, which therefore have to match the seed: 8.49 and group
                    // 3.
                    feijao["ValueReference"] = 8.49m;
                    extraforte["Group"] = 3;
                }
            }
        }

        [Fact]
        public void WithNoScanIn15SecondsTheBarcodeIsTypedAndAnEmptyOneIsRefused()
        {
            _app.AtHome(true);
            var mark = AppFixture.LineCount;
            // A null scan leaves the page on manual entry.
            Open(null);
            Assert.Equal(new[] { "Digite o código de barras:", "<>", "[Pesquisar]" }, _app.ScreenText().Skip(3));
            // Searching with the field empty gives the error toast.
            Ui.Tap("Pesquisar");
            Assert.Equal(new[] { "toast (Error): ScannPrice - Digite o código de barras para pesquisar." }, Toasts(mark));

            // Typed like a scan; the similar product cheaper per litre is the best buy.
            Search(Suco);
            // Skip(5) passes the header lines; the juice's similar milk is cheaper per litre and
            // carries the best-buy mark.
            Assert.Equal(new[] { "Suco de Laranja 1L", "R$ 9,90", "Preço por L: 9,90", "Produtos similares", "Melhor compra!", "Leite Integral 1L" }, _app.ScreenText().Skip(5).Take(6));
        }

        private SearchProduct Open(string scanned)
        {
            Phone.ScannedCode = scanned;
            Ui.OpenMenu("Consulta de preço");
            return Ui.WaitForPage<SearchProduct>();
        }

        private static void Search(string barcode)
        {
            Ui.Type("txbBarcode", barcode);
            Ui.Tap("Pesquisar");
        }

        /// <summary>
        /// Only toast lines logged since the mark, in order.
        /// </summary>
        private static List<string> Toasts(int mark) => AppFixture.LinesSince(mark).Where(line => line.StartsWith("toast")).ToList();

        /// <summary>
        /// Rice and bean names after the similar header, in screen order.
        /// </summary>
        private List<string> Similar() => _app.ScreenText().SkipWhile(line => line != "Produtos similares").Where(line => line.StartsWith("Arroz") || line.StartsWith("Feijão")).ToList();
    }
}
