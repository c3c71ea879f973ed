using Android.OS;
using Android.App;
using Android.Content;
using Android.Util;

namespace Jalrovo.ScannPriceXamarin.Mobile.Droid
{
    /// <summary>
    /// Launcher activity. Needed for being the main app canviging it on every start
    /// then it redirect to the MainActivity that usesr will see as the main activity.
    /// </summary>
    [Activity(Theme = "@style/MainTheme.Splash", MainLauncher = true, NoHistory = true)]
    public class SplashActivity : Activity
    {
        static readonly string TAG = "X:" + typeof(SplashActivity).Name;

        /// <summary>
        /// Android calls this overload only for activities declared with a persistable mode, so the
        /// debug log may never appear.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState, PersistableBundle persistentState)
        {
            base.OnCreate(savedInstanceState, persistentState);
            Log.Debug(TAG, "SplashActivity.OnCreate");
        }

        /// <summary>
        /// Starts MainActivity before the base call. NoHistory drops this splash from the back
        /// stack, so Back from MainActivity never returns here.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            StartActivity(new Android.Content.Intent(Android.App.Application.Context, typeof(MainActivity)));
            base.OnCreate(savedInstanceState);
        }

        protected override void OnResume()
        {
            base.OnResume();
        }
    }
}
