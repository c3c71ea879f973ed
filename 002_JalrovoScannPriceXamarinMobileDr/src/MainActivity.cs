/*
 * Starts the shared Forms app on Android. It records this activity and its version in static
 * fields, registers the Android implementation of each cross-platform service, measures the
 * screen, and only then loads App. Doing the registrations first puts them in place for anything
 * the new App resolves through DependencyService.
 */
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Jalrovo.ScannPriceXamarin.Mobile.DB;
using Jalrovo.ScannPriceXamarin.Mobile.Droid.DB;
using Jalrovo.ScannPriceXamarin.Mobile.Droid.NativeCallsImpl;
using Jalrovo.ScannPriceXamarin.Mobile.NativeCallsInterfaces;
using Plugin.Toasts;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Jalrovo.ScannPriceXamarin.Mobile.Droid
{
    /// <summary>
    /// The Forms activity SplashActivity starts, and a tapped notification opens: it gives the
    /// shared app this platform's services and loads it, the intent's extras (a push's
    /// popupImageURL and idPush) becoming its properties.
    /// </summary>
    [Activity(Label = "ScannPrice", Theme = "@style/MainTheme")]
    public class MainActivity : FormsApplicationActivity
    {
        /// <summary>
        /// These are static so code outside the activity can reach them; each OnCreate overwrites
        /// all three with the latest activity.
        /// </summary>
        public static string AppVersion;
        public static Activity MainActivityInstance;
        public static Context AppMainContext;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            MainActivityInstance = this;
            AppMainContext = this;
            AppVersion = PackageManager.GetPackageInfo(PackageName, 0).VersionName;

            Forms.Init(this, bundle);
            DependencyService.Register<IToastNotificator, ToastNotification>();
            // The toast plug-in needs this activity, so it is set up here, right after its
            // registration.
            ToastNotification.Init(this);
            DependencyService.Register<ISQLite, SQLiteDroid>();
            DependencyService.Register<ILocalize, NativeCallsImpl.Localize>();
            DependencyService.Register<IWifiManager, WifiManagerDroid>();
            DependencyService.Register<IAppInfo, AppInfoDroid>();
            DependencyService.Register<IKeyboardInteractions, KeyboardInteractionsDroid>();
            DependencyService.Register<IScanningService, ScanningService>();
            DependencyService.Register<INavigationHelper, NavigationHelper>();
            DependencyService.Register<IPermissionService, PermissionService>();
            DependencyService.Register<IFacebookPost, FacebookPostDroid>();
            DependencyService.Register<IBeaconManager, BeaconManagerDroid>();

            var metrics = Resources.DisplayMetrics;
            // Dividing pixels by density gives device-independent units; for example, 1080 px at
            // density 3.0 gives 360.
            App.ScreenWidth = (int)(metrics.WidthPixels / metrics.Density);
            App.ScreenHeight = (int)(metrics.HeightPixels / metrics.Density);

            var extras = Intent?.Extras;
            // With no intent or no extras, App gets null. Otherwise each extra becomes a string
            // entry, and Bundle.GetString yields null for an extra that is not a string.
            LoadApplication(new App(extras?.KeySet().ToDictionary(key => key, key => extras.GetString(key))));
        }
    }
}
