namespace Jalrovo.ScannPriceXamarin.Mobile.Droid.FCM
{
    using Android.App;
    using Android.Content;
    using Xamarin.Forms;

    /// <summary>
    /// Receives the button of a push that invites the user to register: the notification goes
    /// away and the app opens its registration.
    /// </summary>
    [Service]
    public class RegisterNotificationService : IntentService
    {
        protected override void OnHandleIntent(Intent intent)
        {
            ((NotificationManager)GetSystemService(NotificationService)).Cancel(intent.GetIntExtra("notificationID", 0));
            Device.BeginInvokeOnMainThread(() => App.Current.ShowUserRegistrationPage());
        }
    }
}
