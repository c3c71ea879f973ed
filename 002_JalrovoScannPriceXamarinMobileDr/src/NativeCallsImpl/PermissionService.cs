/*
 * Asks the user, through the awaitable yes/no dialog, whether to allow the app's permissions. It
 * can also open the system details screen for this app so permissions can be granted there.
 * IsPermited only reports the user's answer; it neither checks nor requests any Android
 * permission.
 */
using Jalrovo.ScannPriceXamarin.Mobile.NativeCallsInterfaces;
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Threading;
using Android.Content.PM;
using Android.Support.V4.Content;
using Android.Support.V4.App;
using Android.Net;

namespace Jalrovo.ScannPriceXamarin.Mobile.Droid.NativeCallsImpl
{
    public class PermissionService : IPermissionService
    {
        public async Task<bool> IsPermited()
        {
            bool? result = false;
            var activity = MainActivity.MainActivityInstance;

            // The token source lives only for the dialog; OnCancel cancels it before the await
            // returns, and it is disposed right after.
            using (var cancellationTokenSource = new CancellationTokenSource())
            {
                result = await DialogAsync.Show(activity,
                                              "ScannPrice",
                                              "Para utilizar os recursos do aplicativo é necessário habilitar as permissões. Gostaria de permitir?",
                                              cancellationTokenSource);
            }
            // A cancelled dialog yields null, which is reported as false, the same as the negative
            // button.
            return result ?? false;
        }

        public void OpenAppSettings()
        {
            Intent addIntent = new Intent();
            addIntent.SetAction("android.settings.APPLICATION_DETAILS_SETTINGS");
            addIntent.AddCategory("android.intent.category.DEFAULT");
            addIntent.AddFlags(ActivityFlags.NewTask);
            addIntent.AddFlags(ActivityFlags.NoHistory);
            addIntent.AddFlags(ActivityFlags.ExcludeFromRecents);

            // A package: URI with this app's package name makes the details-settings action open
            // this app's own page. NoHistory and ExcludeFromRecents keep that screen out of the
            // back stack and the recent list.
            Android.Net.Uri uri = Android.Net.Uri.FromParts("package", MainActivity.MainActivityInstance.PackageName, null);
            addIntent.SetData(uri);

            MainActivity.MainActivityInstance.StartActivity(addIntent);
        }
    }
}
