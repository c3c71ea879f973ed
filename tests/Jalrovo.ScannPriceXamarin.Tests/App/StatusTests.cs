using System.Linq;
using Android.Content;
using Android.Net.Wifi;
using Jalrovo.ScannPriceXamarin.Mobile.NativeCallsInterfaces;
using Jalrovo.ScannPriceXamarin.Mobile.View;
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Model.statisticmodel;
using Plugin.Connectivity;
using StandIn;
using Xamarin.Forms;
using Xunit;

namespace Jalrovo.ScannPriceXamarin.Tests.App
{
    /// <summary>
    /// The store's contact, the app's version, the pages for no network and for the server down,
    /// and the login the start counts in the store (ContactMarket, AboutApp, NoConnectionPage,
    /// ServerDown, App).
    /// </summary>
    [Collection(AppCollection.Name)]
    public class StatusTests
    {
        /// <summary>The QR code of the store whose Wi-Fi the phone is on (the seed's).</summary>
        private const string StoreQrCode = "Store01_00000000000000";

        private readonly AppFixture _app;

        public StatusTests(AppFixture app)
        {
            _app = app;
        }

        [Fact]
        public void ContactShowsTheStoreAndTappingTheSiteOpensIt()
        {
            Ui.OpenMenu("Contato");
            Ui.WaitForPage<ContactMarket>();
            Assert.Contains("Supermercado Exemplo", _app.ScreenText());

            Ui.Tap("https://www.facebook.com/ExampleMarket/");

            lock (Phone.Lines)
            {
                Assert.Contains("opens: https://www.facebook.com/ExampleMarket/", Phone.Lines);
            }
        }

        [Fact]
        public void AboutShowsTheAppsVersionAndTappingTheLogoOpensTheSite()
        {
            Ui.OpenMenu("Sobre o app");
            Ui.WaitForPage<AboutApp>();

            Assert.Contains("Versão " + Phone.VersionName, _app.ScreenText());
            var from = AppFixture.LineCount;
            Ui.TapImage("about_login_page_logo.png");
            Assert.Contains("opens: https://www.facebook.com/ExampleMarket/", AppFixture.LinesSince(from));
        }

        [Fact]
        public void LosingTheNetworkBringsTheNoConnectionPageAndRegainingItTakesItAway()
        {
            try
            {
                // In the store: the page goes once the store's QR code is read again.
                _app.SignIn();
                _app.AtHome(inStore: true);
                Network(false);
                Ui.WaitForPage<NoConnectionPage>();
                Ui.Tap("Reconectar");
                Assert.IsType<NoConnectionPage>(Ui.Top);
                Network(null);
                Ui.WaitForPage<Promotions>();
                Assert.Equal(StoreQrCode, Phone.Run(() => Mobile.App.Current.Properties["Qrcode"]));

                // At home: the page goes and the home page comes back.
                _app.AtHome(inStore: false);
                Network(false);
                Ui.WaitForPage<NoConnectionPage>();
                Network(null);
                Ui.WaitForPage<Promotions>();
            }
            finally
            {
                Network(null);
                _app.AtHome();
            }
        }

        [Fact]
        public void TheServerDownBringsItsPageAndReloadAfterItsRecoveryGoesHome()
        {
            try
            {
                _app.Store.AppVersionStatus = 503;
                Ui.OpenMenu("Ofertas");
                Ui.WaitForPage<ServerDown>();
                Ui.Tap("Atualizar");
                Assert.IsType<ServerDown>(Ui.Top);

                _app.Store.AppVersionStatus = 200;
                Ui.Tap("Atualizar");
                Ui.WaitForPage<Promotions>();
            }
            finally
            {
                _app.Store.AppVersionStatus = 200;
            }
        }

        [Fact]
        public void TheStartInTheStoreCountsTheLoginAndSendsItsStatistic()
        {
            // The app started in the store's Wi-Fi with no user on the phone (client 0).
            Assert.True(_app.Store.Logins.TryGetValue(0, out var logins) && logins >= 1);
            Assert.Contains(_app.Store.Statistics, s => s.Kind == "users" && s.QrCode == StoreQrCode && ((StatLogin)s.Data).IDUser == 0);
        }

        [Fact]
        public void JoiningTheStoresWifiAgainKeepsOneSavedNetworkWithTheNewPassword()
        {
            var wifi = (WifiManager)Android.App.Application.Context.GetSystemService(Context.WifiService);
            Phone.WifiInRange.Add(AppFixture.StoreSsid);
            try
            {
                // Off the Wi-Fi, the app joins the store's network with its settings; then again,
                // after the password changed.
                var configuration = new Configuration { TargetSSID = AppFixture.StoreSsid };
                foreach (var password in new[] { "senha-antiga", "senha-nova" })
                {
                    configuration.PasswordSSID = password;
                    Phone.Ssid = null;
                    Phone.Run(() => DependencyService.Get<IWifiManager>().ConnectToTarget(configuration));
                }
                var saved = Assert.Single(wifi.ConfiguredNetworks, n => n.Ssid == "\"" + AppFixture.StoreSsid + "\"");
                Assert.Equal("\"senha-nova\"", saved.PreSharedKey);
                Assert.Equal(AppFixture.StoreSsid, Phone.Ssid);
            }
            finally
            {
                Phone.WifiInRange.Remove(AppFixture.StoreSsid);
                Phone.Ssid = AppFixture.StoreSsid;
            }
        }

        /// <summary>The phone loses its network (false) or gets it back (null), as Android tells the app.</summary>
        private static void Network(bool? connected)
        {
            Phone.Run(() => ((Connectivity)CrossConnectivity.Current).Forced = connected);
            Phone.WaitIdle(AppFixture.Timeout);
        }
    }
}
