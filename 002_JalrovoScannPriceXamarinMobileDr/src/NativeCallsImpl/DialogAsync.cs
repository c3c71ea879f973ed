/*
 * Turns an Android yes/no alert into an awaitable result. Show builds the dialog with one listener
 * instance as handler for both buttons and for cancelling, shows it on the UI thread, and waits on
 * a background task until the listener's reset event is set. The positive button gives true and
 * the negative button gives false. Cancelling the dialog gives null and also cancels the caller's
 * token source.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.OS;
using Android.Views;
using Java.Lang;
using Android.Graphics.Drawables;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;

namespace Jalrovo.ScannPriceXamarin.Mobile.Droid.NativeCallsImpl
{
    public class DialogAsync : Java.Lang.Object,
        Android.Content.IDialogInterfaceOnClickListener,
        Android.Content.IDialogInterfaceOnCancelListener
    {
        private CancellationTokenSource cancellationTokenSource;
        private bool? result = null;
        private readonly ManualResetEvent resetEvent = new ManualResetEvent(false);

        public DialogAsync(IntPtr handle, JniHandleOwnership transfer) :
            base(handle, transfer) { }

        public DialogAsync() { }

        public void OnClick(IDialogInterface dialog, int which)
        {
            if (which == (int)DialogButtonType.Positive)
                SetResult(true);
            else
                SetResult(false);
        }

        public void OnCancel(IDialogInterface dialog)
        {
            // The token is cancelled before SetResult, but a wait that is already running is
            // released by SetResult through the reset event, not by the token.
            cancellationTokenSource.Cancel();
            SetResult(null);
        }


        private void SetResult(bool? selection)
        {
            this.result = selection;
            this.resetEvent.Set();
        }

        public static async Task<bool?> Show(Activity context,
          string title, string message, CancellationTokenSource source)
        {

            using (var listener = new DialogAsync())
            using (var dialog = new AlertDialog.Builder(context)
              .SetPositiveButton(AppResources.yes, listener)
              .SetNegativeButton(AppResources.no, listener)
              .SetOnCancelListener(listener)
              .SetTitle(title)
              .SetMessage(message))
            {

                // Must be set before the dialog is shown, since OnCancel dereferences it.
                listener.cancellationTokenSource = source;

                context.RunOnUiThread(() => dialog.Show());
                // The wait runs on a thread-pool thread so the UI thread stays free to deliver the
                // click; a token cancelled before the task starts makes this await throw instead
                // of returning a result.
                await Task.Run(() => listener.resetEvent.WaitOne(), source.Token);

                return listener.result;
            }

        }
    }
}
