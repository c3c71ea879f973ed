// Stand-in for Mono.Android's Android.Net and Android.Net.Wifi: URIs, and the phone's network as
// its Wi-Fi and connectivity managers report it, from the phone's settings (Phone.Ssid,
// Phone.MobileData, Phone.WifiInRange).
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using StandIn;

namespace Android.Net
{
    /// <summary>An Android URI; it keeps its text.</summary>
    public class Uri : Java.Lang.Object
    {
        readonly string text;

        Uri(string text)
        {
            this.text = text;
        }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public static Uri FromParts(string scheme, string ssp, string fragment) => new Uri($"{scheme}:{ssp}" + (fragment == null ? "" : "#" + fragment));

        public override string ToString() => text;
    }

    /// <summary>Tells which network the phone is on.</summary>
    public class ConnectivityManager : Java.Lang.Object
    {
        internal ConnectivityManager()
        {
        }

        /// <summary>The Wi-Fi network, else mobile data, else null.</summary>
        public NetworkInfo ActiveNetworkInfo =>
            Phone.WifiEnabled && Phone.Ssid != null ? new NetworkInfo("WIFI") : Phone.MobileData ? new NetworkInfo("MOBILE") : null;
    }

    /// <summary>A network the phone is connected to.</summary>
    public class NetworkInfo : Java.Lang.Object
    {
        internal NetworkInfo(string typeName)
        {
            TypeName = typeName;
        }

        public bool IsConnected => true;

        public string TypeName { get; }
    }
}

namespace Android.Net.Wifi
{
    /// <summary>
    /// The phone's Wi-Fi: the network it is on, the networks in range and the saved networks.
    /// </summary>
    public class WifiManager : Java.Lang.Object
    {
        public const string ScanResultsAvailableAction = "android.net.wifi.SCAN_RESULTS";

        readonly List<WifiConfiguration> configured = new List<WifiConfiguration>();
        int nextId;

        internal WifiManager()
        {
        }

        public bool IsWifiEnabled => Phone.WifiEnabled;

        /// <summary>The network the phone is on; Android quotes its name.</summary>
        public WifiInfo ConnectionInfo => new WifiInfo(Phone.WifiEnabled && Phone.Ssid != null ? $"\"{Phone.Ssid}\"" : "<unknown ssid>");

        public IList<ScanResult> ScanResults => Phone.WifiInRange.Select(ssid => new ScanResult(ssid)).ToList();

        public IList<WifiConfiguration> ConfiguredNetworks => configured.ToList();

        public bool SetWifiEnabled(bool enabled)
        {
            Phone.WifiEnabled = enabled;
            return true;
        }

        /// <summary>Scans; the results come later in a broadcast.</summary>
        public bool StartScan()
        {
            Phone.SendBroadcast(new Intent().SetAction(ScanResultsAvailableAction));
            return true;
        }

        public int AddNetwork(WifiConfiguration config)
        {
            config.NetworkId = nextId++;
            configured.Add(config);
            return config.NetworkId;
        }

        public bool RemoveNetwork(int netId) => configured.RemoveAll(c => c.NetworkId == netId) > 0;

        public bool Disconnect()
        {
            Phone.Ssid = null;
            return true;
        }

        /// <summary>Joins the saved network when asked to and it is in range.</summary>
        public bool EnableNetwork(int netId, bool attemptConnect)
        {
            var config = configured.FirstOrDefault(c => c.NetworkId == netId);
            var ssid = config?.Ssid?.Trim('"');
            if (attemptConnect && Phone.WifiInRange.Contains(ssid))
            {
                Phone.Ssid = ssid;
            }
            return config != null;
        }

        public bool Reconnect() => true;
    }

    /// <summary>A network a scan found.</summary>
    public class ScanResult : Java.Lang.Object
    {
        internal ScanResult(string ssid)
        {
            Ssid = ssid;
        }

        public string Ssid { get; }
    }

    /// <summary>A saved Wi-Fi network.</summary>
    public class WifiConfiguration : Java.Lang.Object
    {
        public string Ssid { get; set; }

        public string PreSharedKey { get; set; }

        public int NetworkId { get; internal set; }
    }

    /// <summary>The Wi-Fi connection.</summary>
    public class WifiInfo : Java.Lang.Object
    {
        internal WifiInfo(string ssid)
        {
            SSID = ssid;
        }

        public string SSID { get; }
    }
}
