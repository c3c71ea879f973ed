// Stand-in for Mono.Android's Java.* bindings the Android head uses: the Java object base, the
// process exit, a thread sleep, the device locale and a URL connection (which fetches over HTTP).
using System;
using System.IO;
using System.Net.Http;
using Android.Runtime;
using StandIn;

namespace Java.Lang
{
    /// <summary>
    /// The base of every Java-backed object; here a plain disposable object.
    /// </summary>
    public class Object : IDisposable
    {
        public Object()
        {
        }

        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
        }

        /// <summary>Casts the object to another Java type; throws when it is not one.</summary>
        public TResult JavaCast<TResult>() where TResult : class
        {
            return (TResult)(object)this;
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// java.lang.System.
    /// </summary>
    public static class JavaSystem
    {
        /// <summary>Ends the app's process: the phone's <see cref="Phone.Exit"/> is called.</summary>
        public static void Exit(int status)
        {
            Phone.Print($"app exits ({status})");
            Phone.Exit?.Invoke(status);
        }
    }

    /// <summary>
    /// java.lang.Thread.
    /// </summary>
    public class Thread : Object
    {
        public static void Sleep(long millis)
        {
            System.Threading.Thread.Sleep((int)millis);
        }
    }
}

namespace Java.Util
{
    /// <summary>
    /// java.util.Locale: the device's language is the phone's <see cref="Phone.Locale"/>.
    /// </summary>
    public class Locale : Java.Lang.Object
    {
        readonly string tag;

        Locale(string tag)
        {
            this.tag = tag;
        }

        public static Locale Default => new Locale(Phone.Locale);

        public override string ToString() => tag;
    }
}

namespace Java.Net
{
    /// <summary>
    /// java.net.URL.
    /// </summary>
    public class URL : Java.Lang.Object
    {
        readonly string spec;

        public URL(string spec)
        {
            this.spec = new Uri(spec).AbsoluteUri;
        }

        /// <summary>The URL's host is looked up in the phone's <see cref="Phone.Hosts"/> first.</summary>
        public URLConnection OpenConnection()
        {
            var uri = new Uri(spec);
            return new URLConnection(Phone.Hosts.TryGetValue(uri.Host, out var address) ? new Uri(new Uri(address), uri.PathAndQuery).AbsoluteUri : spec);
        }
    }

    /// <summary>
    /// java.net.URLConnection: reading its stream fetches the URL over HTTP.
    /// </summary>
    public class URLConnection : Java.Lang.Object
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
        readonly string url;

        internal URLConnection(string url)
        {
            this.url = url;
        }

        public Stream InputStream => new MemoryStream(http.GetByteArrayAsync(url).GetAwaiter().GetResult());
    }
}
