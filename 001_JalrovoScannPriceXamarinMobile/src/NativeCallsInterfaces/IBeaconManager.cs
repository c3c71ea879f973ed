using System;

namespace Jalrovo.ScannPriceXamarin.Mobile.NativeCallsInterfaces
{
    /// <summary>
    /// The store's beacons near the phone, and the Bluetooth they need.
    /// </summary>
    public interface IBeaconManager
    {
        event EventHandler<ListChangedEventArgs> ListChanged;
        event EventHandler DataClearing;
        void InitializeService();
        void StartMonitoring();
        void StartRanging();
        void Stop();
        bool EnableBluetooth();
        void DisableBluetooth();
    }
}
