/*
 * Exits the app. If the app's properties record that the app enabled Bluetooth, it first turns
 * Bluetooth off through the beacon manager and clears that flag.
 */
using Android.App;
using Jalrovo.ScannPriceXamarin.Mobile.NativeCallsInterfaces;
using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Mobile.Droid.NativeCallsImpl
{
    public class NavigationHelper : INavigationHelper
    {
        public void KillApp()
        {
            // Indexing Properties with an absent key throws, so this key must already have been
            // stored; the stored value is converted to bool through its string form.
            if(Xamarin.Forms.Application.Current.Properties["BluetoothEnableByScannPrice"] != null &&
                System.Convert.ToBoolean(Xamarin.Forms.Application.Current.Properties["BluetoothEnableByScannPrice"].ToString()))
            {
                DependencyService.Get<IBeaconManager>().DisableBluetooth();
                Xamarin.Forms.Application.Current.Properties["BluetoothEnableByScannPrice"] = false;
            }
            var activity = MainActivity.MainActivityInstance;
            Java.Lang.JavaSystem.Exit(0);
            activity.FinishAndRemoveTask();
        }
    }
}
