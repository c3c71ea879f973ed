using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Jalrovo.ScannPriceXamarin.Mobile.View;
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
        }

        public ScannPriceServer.Store Store => Server.Store;

        /// <summary>What the screen shows once the app is idle, as lines of text.</summary>
        public List<string> ScreenText()
        {
            Phone.WaitIdle(Timeout);
            return Phone.Run(ScannPriceLauncher.ScreenText.Read);
        }

        /// <summary>Waits until the screen shows a line with the text.</summary>
        public List<string> WaitForText(string text)
        {
            Assert.True(Phone.WaitUntil(() => ScannPriceLauncher.ScreenText.Read().Any(line => line.Contains(text)), Timeout), "the screen never showed: " + text);
            return ScreenText();
        }

        public void Dispose() => Server.Dispose();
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
