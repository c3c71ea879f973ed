/*
 * Hides the soft keyboard by asking the input method manager to close it for the window of the
 * focused view in the current Forms activity.
 */
using Android.Content;
using Android.Views.InputMethods;
using Jalrovo.ScannPriceXamarin.Mobile.NativeCallsInterfaces;
using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Mobile.Droid.NativeCallsImpl
{
    public class KeyboardInteractionsDroid : IKeyboardInteractions
    {
        public void HideKeyboard()
        {
            var inputMethodManager = Forms.Context.GetSystemService(Context.InputMethodService) as InputMethodManager;
            
            if (inputMethodManager != null && Forms.Context is Android.App.Activity)
            {
                var activity = Forms.Context as Android.App.Activity;
                // With no focused view the token is null, and the hide call is still made with it.
                var token = activity.CurrentFocus?.WindowToken;
                inputMethodManager.HideSoftInputFromWindow(token, HideSoftInputFlags.None);
            }
        }
    }
}
