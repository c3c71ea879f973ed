using Jalrovo.ScannPriceXamarin.Model;

namespace Jalrovo.ScannPriceXamarin.Mobile.NativeCallsInterfaces
{
    /// <summary>
    /// The phone's Wi-Fi: the network it is on and the store's network to join.
    /// </summary>
    public interface IWifiManager
    {
        bool RemoveSsid(string ssid);
        bool ConnectToTarget(Configuration currentConfiguration);
        string GetSSIDName();
        NetworkStatus GetTypeOfConnection();
        bool IsConnectedInTargetSsid(out string ssid);
    }
}
