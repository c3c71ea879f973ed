using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xamarin.Forms;
using Jalrovo.ScannPriceXamarin.Mobile.View;
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.User;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using ScannPriceLauncher;
using StandIn;
using Xunit;

namespace Jalrovo.ScannPriceXamarin.Tests.App
{
    /// <summary>
    /// Starts, once per test run, the store server's replacement on a free loopback port and the
    /// app on the stand-in phone the way the launcher does (SplashActivity, MainActivity, App),
    /// in the store's Wi-Fi, with its local store in a new folder. Each test makes its own data.
    /// </summary>
    public sealed class AppFixture : IDisposable
    {
        public const string StoreSsid = "ScannPrice-Loja01";

        public static readonly TimeSpan Timeout = TimeSpan.FromSeconds(30);

        public ScannPriceServer.Server Server { get; }

        public AppFixture()
        {
            var home = Path.Combine(Path.GetTempPath(), "scannprice-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("HOME", home);
            Server = ScannPriceServer.Server.Start(0);
            Phone.Ssid = StoreSsid;
            Program.Start(Server.BaseAddress);
            Assert.True(Phone.WaitUntil(() => Screen.Page is Promotions, Timeout));

            // Once per start, the home page shows one popup; the user closes it by tapping it.
            Assert.True(Phone.WaitUntil(() => PopupNavigation.PopupStack.Count == 1, Timeout), "the start's popup never came");
            StartScreen = ScreenText();
            Assert.Empty(Phone.Crashes);
            StartPopup = Phone.Run(() => PopupNavigation.PopupStack.Single());
            Ui.Tap(StartPopup.FindByName<Image>("popupImage"));
        }

        /// <summary>What the screen showed at the start, the popup above the home page.</summary>
        public List<string> StartScreen { get; }

        /// <summary>The popup the home page showed at the start.</summary>
        public PopupPage StartPopup { get; }

        public ScannPriceServer.Store Store => Server.Store;

        /// <summary>What the screen shows once the app is idle, as lines of text.</summary>
        public List<string> ScreenText()
        {
            Phone.WaitIdle(Timeout);
            return Phone.Run(ScannPriceLauncher.ScreenText.Read);
        }

        /// <summary>How many lines the screen log has printed so far (toasts, alerts, pages...).</summary>
        public static int LineCount
        {
            get
            {
                lock (Phone.Lines)
                {
                    return Phone.Lines.Count;
                }
            }
        }

        /// <summary>The lines the screen log printed from the given one on, once the app is idle.</summary>
        public static List<string> LinesSince(int from)
        {
            Phone.WaitIdle(Timeout);
            lock (Phone.Lines)
            {
                return Phone.Lines.Skip(from).ToList();
            }
        }

        /// <summary>Waits until the screen shows a line with the text.</summary>
        public List<string> WaitForText(string text)
        {
            Assert.True(Phone.WaitUntil(() => ScannPriceLauncher.ScreenText.Read().Any(line => line.Contains(text)), Timeout), "the screen never showed: " + text);
            return ScreenText();
        }

        /// <summary>
        /// Waits until what the server holds meets the condition, for what the app sends without
        /// waiting for it. False on timeout.
        /// </summary>
        public bool WaitForServer(Func<ScannPriceServer.Store, bool> condition)
        {
            return Phone.WaitUntil(() =>
            {
                lock (Store)
                {
                    return condition(Store);
                }
            }, Timeout);
        }

        /// <summary>
        /// A new client of the store, registered on the server, and the app's user as a login
        /// leaves it (stored locally, registered and logged in); any earlier user goes first.
        /// </summary>
        public User SignIn(string cpf = null)
        {
            SignOut();
            var email = Guid.NewGuid().ToString("N") + "@example.com";
            var user = new User { Name = "Cliente Teste", Email = email, Senha = "segredo1", CellPhone = "11999990000", CPF = cpf, Sex = "F", BirthDate = new DateTime(1990, 5, 1) };
            user.IDClient = new UserApi().Insert(Server.BaseAddress, user).Result;
            Assert.True(user.IDClient > 0);
            Phone.Run(() =>
            {
                Mobile.App.DatabaseUser.SaveItem(user);
                Mobile.App.Current.Properties["IsRegistered"] = true;
                Mobile.App.Current.Properties["IsLoggedIn"] = true;
            });
            return user;
        }

        /// <summary>Another client of the store, on the server only (a guest to share with).</summary>
        public User NewClient(string name)
        {
            var client = new User { Name = name, Email = Guid.NewGuid().ToString("N") + "@example.com", Senha = "segredo2" };
            client.IDClient = new UserApi().Insert(Server.BaseAddress, client).Result;
            return client;
        }

        /// <summary>No user on the phone: the app's local user is gone, as after a logout.</summary>
        public void SignOut()
        {
            Phone.Run(() =>
            {
                foreach (var user in Mobile.App.DatabaseUser.GetItems())
                {
                    Mobile.App.DatabaseUser.DeleteItem(user.ID);
                }
                Mobile.App.Current.Properties["IsRegistered"] = false;
                Mobile.App.Current.Properties["IsLoggedIn"] = false;
            });
        }

        /// <summary>
        /// Puts the phone in the store's Wi-Fi, or at home on mobile data (or on the home's Wi-Fi,
        /// which no store has), and opens the home page from the menu, which finds out where the
        /// phone is (the app keeps the store it found until it starts again, so that is forgotten
        /// first).
        /// </summary>
        public void AtHome(bool inStore = true, string homeWifi = null)
        {
            Phone.Ssid = inStore ? StoreSsid : homeWifi;
            Phone.MobileData = !inStore && homeWifi == null;
            Phone.Run(() => Mobile.App.Current.Properties.Remove("Qrcode"));
            Ui.OpenMenu("Ofertas");
            Ui.WaitForPage<Promotions>();
            Assert.True(Phone.WaitUntil(() => Mobile.App.Current.Properties.ContainsKey("Qrcode") && (Mobile.App.Current.Properties["Qrcode"]?.ToString() ?? "") != "" == inStore, Timeout));
            Phone.WaitIdle(Timeout);
        }

        public void Dispose()
        {
            Server.Dispose();
            Directory.Delete(Environment.GetEnvironmentVariable("HOME"), true);
        }
    }

    /// <summary>
    /// The tests that run the app: one app and one server for all of them.
    /// </summary>
    [CollectionDefinition(Name)]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
        public const string Name = "ScannPrice app";
    }
}
