// Stand-in for Mono.Android's Android.Content (with .Res and .PM): the context that starts
// activities and services and hands out the phone's system services, intents with their extras,
// broadcast receivers and the dialog listener interfaces.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.Net.Wifi;
using Android.OS;
using Android.Views.InputMethods;
using Android.Telephony;
using StandIn;

namespace Android.Content
{
    /// <summary>
    /// What an app component reaches the phone through. The system services are the phone's, the
    /// same for every context.
    /// </summary>
    public abstract class Context : Java.Lang.Object
    {
        public const string WifiService = "wifi";
        public const string ConnectivityService = "connectivity";
        public const string TelephonyService = "phone";
        public const string InputMethodService = "input_method";
        public const string NotificationService = "notification";

        static readonly Dictionary<string, Java.Lang.Object> services = new Dictionary<string, Java.Lang.Object>
        {
            [WifiService] = new WifiManager(),
            [ConnectivityService] = new Android.Net.ConnectivityManager(),
            [TelephonyService] = new TelephonyManager(),
            [InputMethodService] = new InputMethodManager(),
            [NotificationService] = new NotificationManager(),
        };

        public string PackageName => Phone.PackageName;

        public Resources Resources { get; } = new Resources();

        public PackageManager PackageManager { get; } = new PackageManager();

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            return services.TryGetValue(name, out var service) ? service : null;
        }

        public virtual void StartActivity(Intent intent)
        {
            Phone.StartActivity(intent);
        }

        public virtual void StartService(Intent intent)
        {
            Phone.StartService(intent);
        }

        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            Phone.receivers.Add((receiver, filter, this));
            return null;
        }

        public virtual void UnregisterReceiver(BroadcastReceiver receiver)
        {
            Phone.receivers.RemoveAll(r => r.Item1 == receiver);
        }
    }

    /// <summary>
    /// What to start (a component type, or an action with data) and its extras.
    /// </summary>
    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";

        readonly Dictionary<string, object> extras = new Dictionary<string, object>();
        readonly List<string> categories = new List<string>();

        public Intent()
        {
        }

        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public Intent(Intent o)
        {
            Component = o.Component;
            Action = o.Action;
            Data = o.Data;
            Flags = o.Flags;
            categories.AddRange(o.categories);
            extras = new Dictionary<string, object>(o.extras);
        }

        /// <summary>The component (activity or service type) it starts, if any.</summary>
        public Type Component { get; }

        public string Action { get; set; }

        public Android.Net.Uri Data { get; set; }

        public ActivityFlags Flags { get; set; }

        public ICollection<string> Categories => categories;

        /// <summary>The extras, or null when it has none.</summary>
        public Bundle Extras => extras.Count == 0 ? null : new Bundle(extras);

        public Intent PutExtra(string name, string value) => Put(name, value);

        public Intent PutExtra(string name, int value) => Put(name, value);

        public string GetStringExtra(string name) => extras.TryGetValue(name, out var value) ? value as string : null;

        public int GetIntExtra(string name, int defaultValue) => extras.TryGetValue(name, out var value) && value is int i ? i : defaultValue;

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            return this;
        }

        public Intent AddCategory(string category)
        {
            categories.Add(category);
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        /// <summary>Whether both intents would match the same way (extras are not compared).</summary>
        public bool FilterEquals(Intent other)
        {
            return other != null && Component == other.Component && Action == other.Action
                && Data?.ToString() == other.Data?.ToString() && categories.SequenceEqual(other.categories);
        }

        Intent Put(string name, object value)
        {
            extras[name] = value;
            return this;
        }
    }

    /// <summary>The action a broadcast receiver listens for.</summary>
    public class IntentFilter : Java.Lang.Object
    {
        public IntentFilter(string action)
        {
            Action = action;
        }

        public string Action { get; }
    }

    /// <summary>Receives the broadcasts it was registered for.</summary>
    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [Flags]
    public enum ActivityFlags
    {
        ExcludeFromRecents = 0x00800000,
        NewTask = 0x10000000,
        NoHistory = 0x40000000
    }

    /// <summary>A dialog, as its listeners see it.</summary>
    public interface IDialogInterface
    {
    }

    /// <summary>Hears a dialog's button presses.</summary>
    public interface IDialogInterfaceOnClickListener
    {
        void OnClick(IDialogInterface dialog, int which);
    }

    /// <summary>Hears a dialog being dismissed.</summary>
    public interface IDialogInterfaceOnCancelListener
    {
        void OnCancel(IDialogInterface dialog);
    }

    public enum DialogButtonType
    {
        Negative = -2,
        Positive = -1
    }

    /// <summary>Which button of a dialog was pressed.</summary>
    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; }
    }
}

namespace Android.Content.Res
{
    /// <summary>The app's resources; here only the screen's metrics.</summary>
    public class Resources : Java.Lang.Object
    {
        internal Resources()
        {
        }

        public Android.Util.DisplayMetrics DisplayMetrics => new Android.Util.DisplayMetrics();
    }
}

namespace Android.Content.PM
{
    /// <summary>What the app installed on the phone is.</summary>
    public class PackageManager : Java.Lang.Object
    {
        internal PackageManager()
        {
        }

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags) => new PackageInfo { VersionName = Phone.VersionName };
    }

    /// <summary>The installed app's version.</summary>
    public class PackageInfo : Java.Lang.Object
    {
        public string VersionName { get; internal set; }
    }

    [Flags]
    public enum PackageInfoFlags
    {
        MetaData = 128
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 128,
        ScreenSize = 1024
    }
}
