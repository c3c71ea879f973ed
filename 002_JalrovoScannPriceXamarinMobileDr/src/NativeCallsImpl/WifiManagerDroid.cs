/*
 * Implements IWifiManager on Android: it reports whether the device is on Wi-Fi, mobile data or
 * neither, reads the current Wi-Fi SSID, and connects to the network given by a Configuration.
 * System services come from Forms.Context cast to Activity, so the methods expect a running Forms
 * activity; only GetTypeOfConnection falls back to this object's own context. ConnectToTarget
 * replaces any saved profile for the target with a fresh one holding the password, switches to it,
 * and reports success through IsConnectedInTargetSsid, which compares GetSSIDName with
 * App.CurrentConfiguration.TargetSSID.
 */
namespace Jalrovo.ScannPriceXamarin.Mobile.Droid.NativeCallsImpl
{
    using System;
    using Android.App;
    using Android.Content;
    using Android.Net;
    using Android.Net.Wifi;
    using Android.OS;
    using ScannPriceXamarin.Mobile.NativeCallsInterfaces;
    using System.Collections.Generic;
    using Jalrovo.ScannPriceXamarin.Model;
    using Xamarin.Forms;

    public class WifiManagerDroid : Activity, IWifiManager
    {
        /// <summary>
        /// Expects the SSID as Android stores it, wrapped in double quotes, and matches it exactly.
        /// Returns true only if a matching profile was found and RemoveNetwork succeeded; any
        /// exception, such as a null ConfiguredNetworks list, yields false.
        /// </summary>
        public bool RemoveSsid(string ssid)
        {
            try
            {
                bool removed = false;
                var wifiManager = (WifiManager)((Activity)Forms.Context).GetSystemService(Context.WifiService);
                WifiConfiguration wifiConf = new List<WifiConfiguration>(wifiManager.ConfiguredNetworks)?.Find(x => x.Ssid == ssid);
                if (wifiConf != null)
                {
                    removed = wifiManager.RemoveNetwork(wifiConf.NetworkId);
                }

                return removed;
            }
            catch (Exception)
            {
                return false;
            }
        }
     
        public bool ConnectToTarget(Configuration currentConfiguration)
        {
            // When already on Wi-Fi (OpenAccess), it returns false at once, without checking which
            // network it is or trying to switch.
            if (this.GetTypeOfConnection() == NetworkStatus.OpenAccess)
            {
                return false;
            }
            string ssid;
            int retryConnect = 0;
            // Up to five attempts: each exception adds one to retryConnect and sleeps 300 ms, and
            // the fifth failure leaves the loop, so the worst case sleeps 1.5 s. A pass with no
            // exception exits after one try.
            do
            {
                try
                {
                    var wifiManager = (WifiManager)((Activity)Forms.Context).GetSystemService(Context.WifiService);
                    if (!wifiManager.IsWifiEnabled)
                    {
                        wifiManager.SetWifiEnabled(true);
                    }
                    // Drops any earlier entry for the target before adding it, so a changed
                    // password takes effect instead of reusing the old saved profile. Saved
                    // entries have quoted SSIDs.
                    this.RemoveSsid($"\"{currentConfiguration.TargetSSID}\"");
                    string networkSSID = currentConfiguration.TargetSSID;
                    string networkPass = currentConfiguration.PasswordSSID;
                    WifiConfiguration wifiConfig = new WifiConfiguration
                    {
                        Ssid = $"\"{networkSSID}\"",
                        PreSharedKey = $"\"{networkPass}\""
                    };

                    wifiManager.AddNetwork(wifiConfig);
                    var listWifi = new List<WifiConfiguration>(wifiManager.ConfiguredNetworks);
                    // Looks the entry up again by the quoted SSID because AddNetwork's returned id
                    // is ignored; if nothing matches, savedWifiConfig is null and the catch starts a
                    // retry.
                    WifiConfiguration savedWifiConfig = listWifi.Find(x => x.Ssid.Equals($"\"{networkSSID}\""));
                    // Disconnect, then EnableNetwork with disableOthers true, then Reconnect moves
                    // the device to the new profile. The SSID is checked right after, with no wait
                    // for the connection to finish.
                    wifiManager.Disconnect();
                    wifiManager.EnableNetwork(savedWifiConfig.NetworkId, true);
                    wifiManager.Reconnect();

                    retryConnect = 0;
                }
                catch (Exception)
                {
                    retryConnect++;
                    Java.Lang.Thread.Sleep(300);
                    if (retryConnect < 5)
                    {
                        continue;
                    }
                }

                break;

            } while (true);

            return this.IsConnectedInTargetSsid(out ssid);
        }

        /// <summary>
        /// Three outcomes: the SSID without its quotes on Wi-Fi, an empty string on mobile data,
        /// and null with no usable connection.
        /// </summary>
        public string GetSSIDName()
        {
            NetworkStatus networkStatus = this.GetTypeOfConnection();
            if (networkStatus == NetworkStatus.OpenAccess)
            {
                var wifiManager = (WifiManager)((Activity)Forms.Context).GetSystemService(Context.WifiService);
                return wifiManager.ConnectionInfo.SSID.Replace("\"", "");
            }

            if (networkStatus == NetworkStatus.MobileDataAcces)
            {
                return string.Empty;
            }

            return null;
        }

        /// <summary>
        /// Classifies only by the active network's TypeName, matching "MOBILE" or "WIFI" exactly;
        /// anything else, or no connected network, stays NotReachable.
        /// </summary>
        public NetworkStatus GetTypeOfConnection()
        {
            NetworkStatus netStatus = NetworkStatus.NotReachable;
            ConnectivityManager connectivityManager = null;
            if (Forms.Context != null)
            {
                connectivityManager = (ConnectivityManager)((Activity)Forms.Context).GetSystemService(Context.ConnectivityService);
            }
            else
            {
                connectivityManager = (ConnectivityManager)GetSystemService(Context.ConnectivityService);
            }
            var networkInfo = connectivityManager.ActiveNetworkInfo;
            if (networkInfo != null && networkInfo.IsConnected && networkInfo.TypeName == "MOBILE")
            {
                netStatus = NetworkStatus.MobileDataAcces;
            }
            else if (networkInfo != null && networkInfo.IsConnected && networkInfo.TypeName == "WIFI")
            {
                netStatus = NetworkStatus.OpenAccess;
            }

            return netStatus;
        }

        public bool IsConnectedInTargetSsid(out string ssid)
        {
            // ssid is null with no connection and empty on mobile data, and it is compared by
            // ordinary string equality.
            ssid = this.GetSSIDName();
            // The phone is on the store's network when its SSID is the configured TargetSSID.
            return ssid == App.CurrentConfiguration.TargetSSID;
        }
    }
}
