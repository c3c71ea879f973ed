// Stand-in for the rest of Mono.Android the Android head uses (Android.OS, .Util, .Runtime,
// .Views, .Views.InputMethods, .Widget, .Text, .Graphics, .Media, .Telephony) and for the
// namespaces it only imports (.Graphics.Drawables, .Database, .Provider, .Webkit, and the Android
// Support v4 binding's .App and .Content). Views keep their state and draw nothing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Android.Content;
using StandIn;

namespace Android.OS
{
    /// <summary>A set of extras: name to value.</summary>
    public class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> values;

        public Bundle()
        {
            values = new Dictionary<string, object>();
        }

        internal Bundle(IDictionary<string, object> values)
        {
            this.values = new Dictionary<string, object>(values);
        }

        public ICollection<string> KeySet() => values.Keys;

        public string GetString(string key) => values.TryGetValue(key, out var value) ? value as string : null;
    }

    /// <summary>State kept across reboots; never given here.</summary>
    public class PersistableBundle : Java.Lang.Object
    {
    }

    /// <summary>A window's token.</summary>
    public interface IBinder
    {
    }
}

namespace Android.Util
{
    /// <summary>The debug log (not the screen).</summary>
    public static class Log
    {
        public static int Debug(string tag, string msg)
        {
            System.Diagnostics.Debug.WriteLine($"{tag}: {msg}");
            return 0;
        }
    }

    /// <summary>The screen's size and density (the phone's settings).</summary>
    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels => Phone.WidthPixels;

        public int HeightPixels => Phone.HeightPixels;

        public float Density => Phone.Density;
    }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0
    }

    /// <summary>Fixes up the generated resource ids; nothing to fix here.</summary>
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.Views
{
    /// <summary>A view; it keeps its state and draws nothing.</summary>
    public class View : Java.Lang.Object
    {
        public View()
        {
        }

        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        /// <summary>The window the view is attached to; none here.</summary>
        public Android.OS.IBinder WindowToken => null;

        public void SetPadding(int left, int top, int right, int bottom)
        {
        }
    }

    /// <summary>A view holding other views.</summary>
    public class ViewGroup : View
    {
        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public void AddView(View child) => children.Add(child);

        public View GetChildAt(int index) => index < children.Count ? children[index] : null;
    }
}

namespace Android.Views.InputMethods
{
    /// <summary>The soft keyboard.</summary>
    public class InputMethodManager : Java.Lang.Object
    {
        internal InputMethodManager()
        {
        }

        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags) => windowToken != null;
    }

    [Flags]
    public enum HideSoftInputFlags
    {
        None = 0
    }
}

namespace Android.Widget
{
    /// <summary>A text view; setting its text raises TextChanged.</summary>
    public class TextView : Android.Views.View
    {
        string text = string.Empty;

        public TextView(Context context) : base(context)
        {
        }

        public event EventHandler<Android.Text.TextChangedEventArgs> TextChanged;

        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                var before = text.Length;
                text = value ?? string.Empty;
                TextChanged?.Invoke(this, new Android.Text.TextChangedEventArgs(text, 0, before, text.Length));
            }
        }

        /// <summary>The text size in pixels (18sp by default).</summary>
        public float TextSize { get; set; } = 18 * Phone.Density;

        public Android.Graphics.Color HintTextColor { get; private set; }

        public void SetHintTextColor(Android.Graphics.Color color) => HintTextColor = color;
    }

    /// <summary>An editable text view.</summary>
    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }
    }

    /// <summary>An image view; it keeps how it scales and its maximum height.</summary>
    public class ImageView : Android.Views.View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public ScaleType Scale { get; private set; } = ScaleType.FitCenter;

        public int MaxHeight { get; private set; } = int.MaxValue;

        public void SetScaleType(ScaleType scaleType) => Scale = scaleType;

        public void SetMaxHeight(int maxHeight) => MaxHeight = maxHeight;

        public enum ScaleType
        {
            Center,
            CenterInside,
            FitCenter
        }
    }

    /// <summary>Views in a row or column.</summary>
    public class LinearLayout : Android.Views.ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }
    }
}

namespace Android.Text
{
    /// <summary>A text view's new text.</summary>
    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text, int start, int before, int after)
        {
            Text = text;
        }

        public IEnumerable<char> Text { get; }
    }
}

namespace Android.Graphics
{
    /// <summary>An ARGB colour.</summary>
    public struct Color
    {
        static readonly Dictionary<string, uint> names = new Dictionary<string, uint>(StringComparer.OrdinalIgnoreCase)
        {
            ["black"] = 0xFF000000, ["darkgray"] = 0xFF444444, ["gray"] = 0xFF888888, ["lightgray"] = 0xFFCCCCCC,
            ["white"] = 0xFFFFFFFF, ["red"] = 0xFFFF0000, ["green"] = 0xFF00FF00, ["blue"] = 0xFF0000FF,
            ["yellow"] = 0xFFFFFF00, ["cyan"] = 0xFF00FFFF, ["magenta"] = 0xFFFF00FF, ["aqua"] = 0xFF00FFFF,
            ["fuchsia"] = 0xFFFF00FF, ["darkgrey"] = 0xFF444444, ["grey"] = 0xFF888888, ["lightgrey"] = 0xFFCCCCCC,
            ["lime"] = 0xFF00FF00, ["maroon"] = 0xFF800000, ["navy"] = 0xFF000080, ["olive"] = 0xFF808000,
            ["purple"] = 0xFF800080, ["silver"] = 0xFFC0C0C0, ["teal"] = 0xFF008080,
        };

        public Color(int argb)
        {
            Argb = argb;
        }

        public int Argb { get; }

        /// <summary>Reads "#RRGGBB", "#AARRGGBB" or a colour name; anything else throws.</summary>
        public static Color ParseColor(string colorString)
        {
            if (colorString != null && colorString.StartsWith("#") && (colorString.Length == 7 || colorString.Length == 9)
                && uint.TryParse(colorString.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var value))
            {
                return new Color((int)(colorString.Length == 7 ? value | 0xFF000000 : value));
            }
            if (colorString != null && names.TryGetValue(colorString, out var named))
            {
                return new Color((int)named);
            }
            throw new ArgumentException("Unknown color");
        }
    }

    /// <summary>A decoded image; here its bytes.</summary>
    public class Bitmap : Java.Lang.Object
    {
        internal Bitmap(byte[] bytes)
        {
            Bytes = bytes;
        }

        public byte[] Bytes { get; }
    }

    /// <summary>Decodes images: the bytes read are kept.</summary>
    public static class BitmapFactory
    {
        public static Bitmap DecodeStream(Stream stream)
        {
            var copy = new MemoryStream();
            stream.CopyTo(copy);
            return new Bitmap(copy.ToArray());
        }
    }
}

namespace Android.Graphics.Drawables
{
    /// <summary>Something that can be drawn.</summary>
    public class Drawable : Java.Lang.Object
    {
    }
}

namespace Android.Media
{
    /// <summary>The phone's sounds.</summary>
    public static class RingtoneManager
    {
        public static Android.Net.Uri GetDefaultUri(RingtoneType type) => Android.Net.Uri.Parse("content://settings/system/notification_sound");
    }

    [Flags]
    public enum RingtoneType
    {
        Notification = 2
    }
}

namespace Android.Telephony
{
    /// <summary>The SIM.</summary>
    public class TelephonyManager : Java.Lang.Object
    {
        internal TelephonyManager()
        {
        }

        public string Line1Number => Phone.PhoneNumber;
    }
}

namespace Android.Database
{
    /// <summary>Rows read from a database.</summary>
    public interface ICursor
    {
    }
}

namespace Android.Provider
{
    /// <summary>The phone's media.</summary>
    public static class MediaStore
    {
    }
}

namespace Android.Webkit
{
    /// <summary>The web views' cookies.</summary>
    public class CookieManager : Java.Lang.Object
    {
    }
}

namespace Android.Support.V4.App
{
    /// <summary>Notification helpers of the support library.</summary>
    public class NotificationCompat : Java.Lang.Object
    {
    }
}

namespace Android.Support.V4.Content
{
    /// <summary>Context helpers of the support library.</summary>
    public class ContextCompat : Java.Lang.Object
    {
    }
}
