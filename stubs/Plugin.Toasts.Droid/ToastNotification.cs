// Stand-in for the Android side of the Toasts plug-in (Plugin.Toasts): the toast notificator the
// Android head registers. A toast is printed on the phone's screen log; nobody taps it.
using System;
using System.Threading.Tasks;
using Android.App;
using StandIn;

namespace Plugin.Toasts
{
    /// <summary>Shows toasts over the activity.</summary>
    public class ToastNotification : IToastNotificator
    {
        /// <summary>Sets the activity toasts show over.</summary>
        public static void Init(Activity activity)
        {
        }

        public Task<bool> Notify(ToastNotificationType type, string title, string description, TimeSpan duration, object context = null, bool clickable = true)
        {
            Phone.Print($"toast ({type}): {title} - {description}");
            return Task.FromResult(false);
        }

        public void HideAll()
        {
        }
    }
}
