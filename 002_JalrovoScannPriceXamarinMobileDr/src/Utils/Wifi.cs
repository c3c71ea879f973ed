/*
 * Collects nearby Wi-Fi SSIDs into a static list. GetWifiNetworks resets the list, registers a
 * receiver for the scan-results broadcast and starts a scan. The receiver adds each result's SSID
 * and then unregisters itself, so the list stays empty until the broadcast arrives.
 */
using Android.Content;
using Android.Net.Wifi;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalrovo.ScannPriceXamarin.Mobile.Droid.Utils
{
    public class Wifi
    {
        Context context;
        /// <summary>
        /// Static, so every Wifi instance and the receiver share the manager from the most recent
        /// call.
        /// </summary>
        private static WifiManager wifi;
        WifiReceiver wifiReceiver;
        /// <summary>
        /// Shared by all instances, and each call replaces it. SSIDs are added as they come, so
        /// names shared by several access points appear more than once.
        /// </summary>
        public static List<string> WiFiNetworks;

        public Wifi(Context ctx)
        {
            this.context = ctx;
        }

        public void GetWifiNetworks()
        {
            WiFiNetworks = new List<string>();
            wifi = (WifiManager)context.GetSystemService(Context.WifiService);

            wifiReceiver = new WifiReceiver();
            // The receiver must be registered before the scan starts so the results broadcast is
            // not missed.
            context.RegisterReceiver(wifiReceiver, new IntentFilter(WifiManager.ScanResultsAvailableAction));

            // StartScan runs on a thread-pool task, and its success flag is discarded.
            Task.Run(() => wifi.StartScan());
        }

        private class WifiReceiver : BroadcastReceiver
        {
            public override void OnReceive(Context context, Intent intent)
            {
                // Reads the static manager, so GetWifiNetworks must have run first. The receiver
                // takes one scan's results, then unregisters itself.
                foreach (var result in wifi.ScanResults)
                {
                    WiFiNetworks.Add(result.Ssid);
                }
                context.UnregisterReceiver(this);
            }

            public WifiReceiver()
            {
            }

        }
    }
}
