/*
 * Supplies the app's version string to shared code by returning the value held in
 * MainActivity.AppVersion.
 */
using Xamarin.Forms;
using Jalrovo.ScannPriceXamarin.Mobile.NativeCallsInterfaces;

namespace Jalrovo.ScannPriceXamarin.Mobile.Droid.NativeCallsImpl
{
    public class AppInfoDroid : IAppInfo
    {
        public string GetVersionNumber()
        {
            return MainActivity.AppVersion;
        }
    }
}
