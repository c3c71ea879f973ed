// Stand-in for the phone's launcher: it starts the stand-in Android application, launches the
// app's SplashActivity (its MainLauncher) and keeps running, printing what the screen shows, until
// it is ended (Ctrl+C) or the app exits. Its settings are the phone's, given as arguments:
//     --server http://127.0.0.1:5080/api/   the store server, stored as the app's configuration; its
//                                           host also answers CepApi, the app's reachability checks
//                                           and YouTube's thumbnails
//     --wifi SSID | --mobile-data | --offline   the network the phone is on (default: mobile data)
//     --scan CODE                           what the camera reads
//     --answer accept|cancel|BUTTON         which button answers alerts and dialogs
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Jalrovo.ScannPriceXamarin.Mobile;
using Jalrovo.ScannPriceXamarin.Mobile.DB;
using Jalrovo.ScannPriceXamarin.Mobile.Droid;
using Jalrovo.ScannPriceXamarin.Mobile.Droid.DB;
using Jalrovo.ScannPriceXamarin.Mobile.Pages;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.CEP;
using Plugin.Connectivity;
using StandIn;
using Xamarin.Forms;

namespace ScannPriceLauncher
{
    /// <summary>
    /// Starts the app on the stand-in phone, as its launcher icon does.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var settings = new Dictionary<string, string>();
            for (var i = 0; i < args.Length; i++)
            {
                settings[args[i]] = i + 1 < args.Length && !args[i + 1].StartsWith("--") ? args[++i] : "";
            }

            var ended = new ManualResetEventSlim();
            var exitCode = 0;
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; ended.Set(); };
            Phone.Exit = code => { exitCode = code; ended.Set(); };

            Phone.Ssid = settings.TryGetValue("--wifi", out var ssid) ? ssid : null;
            Phone.MobileData = Phone.Ssid == null && !settings.ContainsKey("--offline");
            Phone.ScannedCode = settings.TryGetValue("--scan", out var code) ? code : null;
            Phone.Answer = settings.TryGetValue("--answer", out var answer) ? answer : "accept";
            Start(settings.TryGetValue("--server", out var server) ? server : null);

            // The screen is printed again each time what it shows has changed and the app is idle.
            var shown = "";
            while (!ended.Wait(500))
            {
                if (Phone.WaitIdle(System.TimeSpan.FromSeconds(1)))
                {
                    var screen = string.Join(System.Environment.NewLine, Phone.Run(ScreenText.Read));
                    if (screen != shown)
                    {
                        Phone.Print(screen);
                        shown = screen;
                    }
                }
            }
            return exitCode;
        }

        /// <summary>
        /// Points the app at the store server (as its settings page saves it; null keeps the stored
        /// configuration), launches it and prints the side menu once it is on screen.
        /// </summary>
        public static void Start(string server)
        {
            if (Phone.Ssid == null && !Phone.MobileData)
            {
                ((Connectivity)CrossConnectivity.Current).Forced = false;
            }

            if (server != null)
            {
                Forms.Init(Android.App.Application.Context, null);
                DependencyService.Register<ISQLite, SQLiteDroid>();
                var configuration = App.CurrentConfiguration;
                configuration.WebApiAddress = server;
                App.DataBaseConfigurations.Update(configuration);
                CepApi.BaseAddress = new Uri(new Uri(server), "/ws/").ToString();
                App.ReachableHost = NoConnectionViewModel.ReachableHost = new Uri(new Uri(server), "/");
                Phone.Hosts["img.youtube.com"] = new Uri(new Uri(server), "/").ToString();
            }

            Phone.Launch(typeof(SplashActivity).Assembly);
            if (Phone.WaitUntil(() => Screen.Pages.OfType<MenuPage>().Any(), TimeSpan.FromSeconds(30)))
            {
                var menu = Phone.Run(() => Screen.Pages.OfType<MenuPage>().First().Menu.ItemsSource.Cast<Jalrovo.ScannPriceXamarin.Mobile.Pages.MenuItem>().Select(item => item.Title).ToList());
                Phone.Print("menu: " + string.Join(" | ", menu));
            }
        }
    }
}
