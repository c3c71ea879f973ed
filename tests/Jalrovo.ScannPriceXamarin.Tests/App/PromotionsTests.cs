using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Jalrovo.ScannPriceXamarin.Mobile.View;
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Model.statisticmodel;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.CatalogPrice;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Services;
using StandIn;
using Xamarin.Forms;
using Xunit;

namespace Jalrovo.ScannPriceXamarin.Tests.App
{
    /// <summary>
    /// The home page (the store's promotions): its sectors, carousel, search, "see more", footer
    /// ad, start popup and Back; a promotion's details, adding it to the cart and sharing it.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class PromotionsTests
    {
        private readonly AppFixture _app;

        public PromotionsTests(AppFixture app)
        {
            _app = app;
        }

        [Fact]
        public void BrowsingTheHomePageShowsTheSectorsTheCarouselEachWholeSectorAndTheFilteredOffers()
        {
            var user = _app.SignIn();
            _app.AtHome();
            var screen = _app.ScreenText();
            Assert.Equal(new[] { "OFERTAS DO DIA", "BEBIDAS", "MERCEARIA" }, screen.Where(IsSector));
            // A sample of each sector: three of the day's four offers.
            Assert.Equal(3, Offers(screen, "OFERTAS DO DIA").Count);

            // The carousel: its arrows move along the two offers and hide at each end.
            var page = Ui.Top;
            var carousel = Phone.Run(() => Ui.Views(page).OfType<CarouselView>().Single());
            Assert.Equal("0 of 2, arrows: arrow_right_black_48dp.png", Phone.Run(() => Carousel(page, carousel)));
            Ui.TapImage("arrow_right_black_48dp.png");
            Assert.Equal("1 of 2, arrows: arrow_left_black_48dp.png", Phone.Run(() => Carousel(page, carousel)));
            Ui.TapImage("arrow_left_black_48dp.png");
            Assert.Equal(0, Phone.Run(() => carousel.Position));

            // A sector's header collapses it and opens it again.
            TapHeader("MERCEARIA");
            Assert.Empty(Offers(_app.ScreenText(), "MERCEARIA"));
            TapHeader("MERCEARIA");
            Assert.Equal(new[] { "Arroz Integral 1kg", "Feijão Carioca 1kg" }, Offers(_app.ScreenText(), "MERCEARIA"));

            // "See more" on the day's offers: the whole sector on its own page, also with no
            // store's QR code stored.
            var qrcode = Phone.Run(() => Mobile.App.Current.Properties["Qrcode"]);
            Phone.Run(() => Mobile.App.Current.Properties.Remove("Qrcode"));
            Ui.Tap(Phone.Run(() => Ui.Views(page).OfType<Button>().Single(b => (b.BindingContext as CatalogPrice)?.CatalogSetor == "OFERTAS DO DIA")));
            var all = Ui.WaitForPage<PromotionsAll>();
            Phone.Run(() => Mobile.App.Current.Properties["Qrcode"] = qrcode);
            Assert.Equal(new[] { "Arroz Branco Tipo 1 5kg", "Café Torrado e Moído 500g", "Leite Integral 1L", "Suco de Laranja 1L" }, Offers(_app.ScreenText(), "OFERTAS DO DIA"));
            Ui.SearchKey(all.SearchBarPromotions);
            Assert.Empty(Phone.Crashes);
            Ui.Back();
            Ui.WaitForPage<Promotions>();

            // The search key with nothing typed yet changes nothing.
            Ui.SearchKey(((Promotions)page).SearchBarPromotions);
            Assert.Empty(Phone.Crashes);
            Assert.Equal(new[] { "OFERTAS DO DIA", "BEBIDAS", "MERCEARIA" }, _app.ScreenText().Where(IsSector));

            // The search icon opens the search bar; the filter keeps the names that hold the text,
            // and closing the search brings the sectors back.
            Ui.Tap("Buscar");
            Ui.Type("Buscar", "FEIJ");
            Assert.True(Phone.WaitUntil(() => !ScannPriceLauncher.ScreenText.Read().Contains("MERCEARIA"), AppFixture.Timeout));
            screen = _app.ScreenText();
            Assert.Contains("<FEIJ>", screen);
            Assert.Equal(new[] { "Feijão Carioca 1kg" }, screen.Where(IsName));
            Ui.Tap("Buscar");
            Assert.True(Phone.WaitUntil(() => ScannPriceLauncher.ScreenText.Read().FirstOrDefault(line => IsSector(line) || IsName(line)) == "OFERTAS DO DIA", AppFixture.Timeout), "the sectors did not come back alone");
            Assert.DoesNotContain("<FEIJ>", _app.ScreenText());

            // The footer ad opens the advertiser's link.
            Ui.Tap(Phone.Run(() => Ui.Views(page).OfType<Image>().Single(i => (i.Source as UriImageSource)?.Uri.ToString() == "http://portal.shop.example/rodape/padaria.png")));
            Assert.Contains("opens: http://portal.shop.example/padaria", Lines());

            // What the pages showed reached the server's statistics (the footer's in its own time).
            Assert.Contains(Stats<StatAdvertising>("advertisingoffer"), s => s.IDUser == user.IDClient);
            WaitForStat<StatAdvertising>("advertisingfooter", s => s.IDUser == user.IDClient);

            // The catalogue's prices, every sector at once.
            Assert.Contains(new CatalogPriceApi().GetAll(_app.Server.BaseAddress).Result, c => c.ProductName == "Feijão Carioca 1kg" && c.PriceCatalog == 7.99m);
        }

        [Fact]
        public void APromotionGoesToTheCartWithItsQuantityAndEarnsPoints()
        {
            var user = _app.SignIn();
            _app.AtHome();
            Ui.TapRow(item => (item as CatalogPrice)?.ProductName == "Feijão Carioca 1kg");
            Ui.WaitForPage<PromotionDetails>();
            // The details page sends its statistic without waiting for it.
            WaitForStat<StatCatalogPriceProduct>("catalogproduct", s => s.IDUser == user.IDClient && s.IDProduct == 102);

            // The popup's quantity: at least 1.
            Func<string[]> popup = () => _app.ScreenText().SkipWhile(line => line != "== popup AddCartPopup").Take(4).ToArray();
            Ui.TapImage("shopping_cart_icon.png");
            Ui.TapImage("fewer_icon.png");
            Assert.Equal(new[] { "== popup AddCartPopup", "Feijão Carioca 1kg", "Quantidade", "1" }, popup());
            Ui.TapImage("plus_icon.png");
            Ui.TapImage("plus_icon.png");
            Assert.Equal("3", popup()[3]);
            Ui.Tap("Confirmar");

            Ui.WaitForPage<Promotions>();
            Assert.Empty(Phone.Run(() => PopupNavigation.PopupStack.ToList()));
            Assert.Contains("toast (Success): ScannPrice - Feijão Carioca 1kg adicionado ao carrinho!", Lines());
            lock (_app.Store)
            {
                var line = Assert.Single(_app.Store.Carts, c => c.IDCart == user.IDClient);
                Assert.Equal((102, 3, 7.99m), (line.IDProduct, line.Amount, line.ValueUnitary.Value));
                Assert.Contains(_app.Store.Points, p => p.IDCliente == user.IDClient && p.Acao == "Colocar produto no carrinho de compras");
            }
            Assert.Contains(Stats<StatCartProduct>("carts"), s => s.IDUser == user.IDClient && s.IDProduct == 102 && s.Quantity == 3);

            // A product the server no longer sells is not added: an error, and nothing else.
            var carts = Stats<StatCartProduct>("carts").Count;
            Ui.TapRow(item => (item as CatalogPrice)?.ProductName == "Arroz Integral 1kg");
            Ui.WaitForPage<PromotionDetails>();
            var products = (JArray)_app.Store.Seed["Products"];
            JToken arroz;
            int index;
            lock (_app.Store)
            {
                arroz = products.First(p => (int)p["IDProduct"] == 103);
                index = products.IndexOf(arroz);
                arroz.Remove();
            }
            var from = AppFixture.LineCount;
            try
            {
                Ui.TapImage("shopping_cart_icon.png");
                Ui.Tap("Confirmar");
            }
            finally
            {
                lock (_app.Store)
                {
                    products.Insert(index, arroz);
                }
            }
            Assert.Equal(new[] { "toast (Error): :( - Ocorreu um erro. Tente novamente mais tarde." }, AppFixture.LinesSince(from).Where(line => line.StartsWith("toast")));
            Assert.IsType<AddCartPopup>(Ui.Top);
            Assert.Equal(carts, Stats<StatCartProduct>("carts").Count);
            Ui.Tap("Cancelar");
            Ui.Back();
        }

        [Fact]
        public void SharingAPromotionPostsItOnFacebookAndEarnsPoints()
        {
            var user = _app.SignIn();
            _app.AtHome();
            Ui.TapRow(item => (item as CatalogPrice)?.ProductName == "Feijão Carioca 1kg");
            Ui.TapImage("facebook.png");

            Assert.Contains(Lines(), line => line.StartsWith("facebook share dialog") && line.Contains("og:description=Feijão Carioca 1kg por R$7,99"));
            Assert.Contains(Stats<StatCatalogPriceProduct>("catalogproductfacebook"), s => s.IDUser == user.IDClient && s.IDProduct == 102);
            lock (_app.Store)
            {
                Assert.Contains(_app.Store.Points, p => p.IDCliente == user.IDClient && p.Acao == "Postar Produto no Facebook");
            }

            // No share dialog, and the post on the timeline refused (no token): no success.
            Phone.Run(() =>
            {
                var stored = Mobile.App.DatabaseUser.GetItems().Single();
                stored.AccessToken = "";
                Mobile.App.DatabaseUser.SaveItem(stored);
            });
            Phone.FacebookShareDialog = false;
            var from = AppFixture.LineCount;
            try
            {
                Ui.TapImage("facebook.png");
            }
            finally
            {
                Phone.FacebookShareDialog = true;
            }
            Assert.Equal(new[] { "toast (Error): :( - Ocorreu um erro. Por favor, tente mais tarde." }, AppFixture.LinesSince(from).Where(line => line.StartsWith("toast")));
            Ui.Back();
        }

        [Fact]
        public void AddingToTheCartAndSharingAskForARegisteredUserAndTheCartForTheStore()
        {
            _app.SignOut();
            _app.AtHome();
            Ui.TapRow(item => (item as CatalogPrice)?.ProductName == "Feijão Carioca 1kg");
            var question = "alert: Usuário não Cadastrado - Para utilizar esse recurso é necessário se cadastrar. Cadastrar-se agora? [Sim | Não]";

            // Without a user, both ask to register; declined, nothing happens.
            var before = Lines().Count;
            Phone.Answers.Enqueue("cancel");
            Ui.TapImage("shopping_cart_icon.png");
            Phone.Answers.Enqueue("cancel");
            Ui.TapImage("facebook.png");
            var said = Lines().Skip(before).ToList();
            Assert.Equal(2, said.Count(line => line == question));
            Assert.DoesNotContain(said, line => line.StartsWith("facebook"));
            Assert.Empty(Phone.Run(() => PopupNavigation.PopupStack.ToList()));
            Ui.WaitForPage<PromotionDetails>();

            // Accepted, it opens the registration.
            Phone.Answers.Enqueue("accept");
            Ui.TapImage("shopping_cart_icon.png");
            Ui.WaitForPage<LoginBase>();

            // A user at home, on the home's Wi-Fi: the cart is only for the store.
            _app.SignIn();
            _app.AtHome(inStore: false, homeWifi: "Casa-WiFi");
            Ui.TapRow(item => (item as CatalogPrice)?.ProductName == "Feijão Carioca 1kg");
            Ui.TapImage("shopping_cart_icon.png");
            Assert.Equal("alert: ScannPrice - Funcionalidade disponível apenas dentro do Supermercado. [Ok]", Lines().Last(line => line.StartsWith("alert:")));
            Assert.Empty(Phone.Run(() => PopupNavigation.PopupStack.ToList()));
            Ui.Back();
        }

        [Fact]
        public void OncePerStartTheHomePageShowsAPushesImageElseTheEvaluationElseTheAd()
        {
            // Opened from a push: its image (and the login with the push's id).
            var user = _app.SignIn();
            Phone.Run(() =>
            {
                Mobile.App.Current.Properties["CanShowPopup"] = true;
                Mobile.App.Current.Properties["popupImageURL"] = "http://portal.shop.example/push/oferta.png";
                Mobile.App.Current.Properties["idPush"] = "7";
            });
            _app.AtHome();
            Assert.Equal("http://portal.shop.example/push/oferta.png", ClosePopup());
            Assert.Contains(Stats<StatLogin>("users"), s => s.IDUser == user.IDClient && s.IDPush == 7);

            // Once per start: no other popup until the app starts again.
            Phone.Run(() =>
            {
                Mobile.App.Current.Properties.Remove("popupImageURL");
                Mobile.App.Current.Properties.Remove("idPush");
            });
            _app.AtHome();
            Assert.Empty(Phone.Run(() => PopupNavigation.PopupStack.ToList()));

            // Else the invitation to rate the store, for a user who has not rated it.
            Phone.Run(() => Mobile.App.Current.Properties["CanShowPopup"] = true);
            _app.AtHome();
            Assert.Equal("http://portal.shop.example/popups/avalie-a-loja.png", ClosePopup());

            // Else the store's ad.
            _app.SignOut();
            Phone.Run(() => Mobile.App.Current.Properties["CanShowPopup"] = true);
            _app.AtHome();
            Assert.Equal("http://portal.shop.example/popups/ofertas-da-semana.png", ClosePopup());
            Assert.Contains(Stats<StatAdvertising>("advertisingpopups"), s => s.IDUser == 0 && s.NameAdvertising == "http://portal.shop.example/popups/ofertas-da-semana.png");

            // Else, with no ad on the server, no popup; the login still counts.
            var ads = (JArray)_app.Store.Seed["AdPopups"];
            var ad = ads.Single();
            var logins = Stats<StatLogin>("users").Count;
            lock (_app.Store)
            {
                ad.Remove();
            }
            try
            {
                Phone.Run(() => Mobile.App.Current.Properties["CanShowPopup"] = true);
                _app.AtHome();
            }
            finally
            {
                lock (_app.Store)
                {
                    ads.Add(ad);
                }
            }
            Assert.Empty(Phone.Run(() => PopupNavigation.PopupStack.ToList()));
            Assert.Equal(logins + 1, Stats<StatLogin>("users").Count);
            // With no ad shown, the app would try again on the next opening of the home page.
            Phone.Run(() => Mobile.App.Current.Properties["CanShowPopup"] = false);
        }

        [Fact]
        public void OnTheHomePageASecondBackWithinThreeSecondsLeavesTheApp()
        {
            _app.AtHome();
            // Clear of any earlier press.
            Thread.Sleep(3000);
            var before = Lines().Count;
            Ui.Back();
            Assert.Equal(new[] { "toast (Info): ScannPrice - Toque em voltar novamente para sair." }, Lines().Skip(before).Where(line => !line.StartsWith("page:")));
            Ui.WaitForPage<Promotions>();

            // The process ends at the exit: nothing after it runs.
            Phone.Exit = status => throw new OperationCanceledException("the process ended");
            try
            {
                Assert.Throws<AggregateException>(() => Ui.Back());
            }
            finally
            {
                Phone.Exit = null;
            }
            Assert.Equal("app exits (0)", Lines().Last());
        }

        /// <summary>The offer the carousel shows, of how many, and the arrows on screen.</summary>
        private static string Carousel(Page page, CarouselView carousel)
        {
            var arrows = Ui.Views(page).OfType<Image>().Select(i => (i.Source as FileImageSource)?.File).Where(file => file?.StartsWith("arrow_") == true);
            return $"{carousel.Position} of {carousel.ItemsSource.Cast<object>().Count()}, arrows: {string.Join(", ", arrows)}";
        }

        /// <summary>Taps a sector's header (its title), as the user does.</summary>
        private static void TapHeader(string sector)
        {
            Phone.Run(() =>
            {
                var list = Ui.Views(Screen.Page).OfType<ListView>().Single(l => l.IsGroupingEnabled);
                var cell = (ViewCell)list.GroupHeaderTemplate.CreateContent();
                cell.BindingContext = list.ItemsSource.Cast<IEnumerable>().Single(group => ((dynamic)group).Key == sector);
                cell.Parent = list;
                var title = ((Layout<Xamarin.Forms.View>)cell.View).Children.OfType<Label>().Single();
                title.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(title);
            });
            Phone.WaitIdle(AppFixture.Timeout);
        }

        private static bool IsSector(string line) => line == line.ToUpperInvariant() && line.Any(char.IsLetter) && !line.StartsWith("R$");

        private static bool IsName(string line) => char.IsLetter(line[0]) && !IsSector(line) && line != "R$" && !line.StartsWith("Oferta válida");

        /// <summary>The offers the screen shows under a sector's header, by name.</summary>
        private static List<string> Offers(List<string> screen, string sector)
        {
            return screen.SkipWhile(line => line != sector).Skip(1).TakeWhile(line => !IsSector(line)).Where(IsName).ToList();
        }

        /// <summary>Closes the popup on top by tapping its image, and tells the image's address.</summary>
        private static string ClosePopup()
        {
            Assert.True(Phone.WaitUntil(() => PopupNavigation.PopupStack.Count == 1, AppFixture.Timeout), "no popup came");
            var image = Phone.Run(() => PopupNavigation.PopupStack.Single().FindByName<Image>("popupImage"));
            var source = Phone.Run(() => ((UriImageSource)image.Source).Uri.ToString());
            Ui.Tap(image);
            Assert.Empty(Phone.Run(() => PopupNavigation.PopupStack.ToList()));
            return source;
        }

        private static List<string> Lines()
        {
            lock (Phone.Lines)
            {
                return Phone.Lines.ToList();
            }
        }

        private List<T> Stats<T>(string kind)
        {
            lock (_app.Store)
            {
                return _app.Store.Statistics.Where(s => s.Kind == kind).Select(s => s.Data).OfType<T>().ToList();
            }
        }

        /// <summary>Waits until the server holds a statistic of the kind that matches.</summary>
        private void WaitForStat<T>(string kind, Func<T, bool> match)
        {
            Assert.True(Phone.WaitUntil(() => Stats<T>(kind).Any(match), AppFixture.Timeout), "no matching statistic: " + kind);
        }
    }
}
