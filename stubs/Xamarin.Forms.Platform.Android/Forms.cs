// Stand-in for Xamarin.Forms' Android platform (Xamarin.Forms.Platform.Android): Forms.Init, which
// gives Xamarin.Forms core the platform's services (platform Android, the phone's main thread,
// timers, named sizes, open-URI printed, system resources, device info, local storage) and
// registers the app's exported renderers and dependencies.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using StandIn;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    /// <summary>
    /// Starts Xamarin.Forms on the phone.
    /// </summary>
    public static class Forms
    {
        /// <summary>The activity Xamarin.Forms runs in.</summary>
        public static Context Context { get; private set; }

        public static bool IsInitialized { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            if (IsInitialized)
            {
                return;
            }
            IsInitialized = true;
            foreach (var name in activity.GetType().Assembly.GetReferencedAssemblies())
            {
                Assembly.Load(name);
            }
            Device.PlatformServices = new PlatformServices();
            Device.SetIdiom(TargetIdiom.Phone);
            Device.Info = new PhoneInfo();
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute), typeof(ExportCellAttribute) });
            Screen.Listen();
        }

        /// <summary>What Xamarin.Forms core asks of the platform.</summary>
        sealed class PlatformServices : IPlatformServices
        {
            static readonly HttpClient http = new HttpClient();

            public bool IsInvokeRequired => !Phone.IsMainThread;

            /// <summary>
            /// The theme is always Light in this stub, whereas Xamarin.Forms on Android reads it
            /// from the system's night-mode setting.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public string RuntimePlatform => Device.Android;

            public void BeginInvokeOnMainThread(Action action) => Phone.Post(action);

            public Ticker CreateTicker() => new PhoneTicker();

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).ToArray();

            public string GetHash(string input) => GetMD5Hash(input);

            public string GetMD5Hash(string input)
            {
                using (var md5 = MD5.Create())
                {
                    return string.Concat(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
                }
            }

            /// <summary>Android's text sizes, in scaled pixels.</summary>
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                // This stub ignores targetElementType and useOldSizes and indexes a fixed table by
                // the enum's value; Xamarin.Forms on Android chooses the size by element type and
                // by the old-sizes flag.
                return new[] { 14, 10, 14, 17, 22, 16, 96, 24, 16, 12 }[(int)size];
            }

            public Color GetNamedColor(string name) => Color.Default;

            public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
            {
                var response = await http.GetAsync(uri, cancellationToken).ConfigureAwait(false);
                return response.IsSuccessStatusCode ? await response.Content.ReadAsStreamAsync().ConfigureAwait(false) : null;
            }

            public IIsolatedStorageFile GetUserStoreForApplication() => new Storage();

            /// <summary>
            /// This stub only prints the URI, where Xamarin.Forms on Android starts a view intent
            /// for it.
            /// </summary>
            public void OpenUriAction(Uri uri) => Phone.Print($"opens: {uri}");

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ => Phone.Post(() =>
                {
                    if (callback())
                    {
                        timer.Change(interval, Timeout.InfiniteTimeSpan);
                    }
                    else
                    {
                        timer.Dispose();
                    }
                }), null, interval, Timeout.InfiniteTimeSpan);
            }

            public void QuitApplication() => Phone.CurrentActivity?.Finish();

            /// <summary>
            /// This stub always gives Size.Zero, unlike Xamarin.Forms, which measures the element's
            /// native view.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(Size.Zero);
        }

        /// <summary>The animation clock: a tick every 16 ms on the main thread while animations run.</summary>
        sealed class PhoneTicker : Ticker
        {
            Timer timer;
            int pending;

            protected override void EnableTimer()
            {
                timer = timer ?? new Timer(_ =>
                {
                    if (Interlocked.Exchange(ref pending, 1) == 0)
                    {
                        Phone.Post(() => { pending = 0; SendSignals(16); });
                    }
                }, null, 16, 16);
            }

            protected override void DisableTimer()
            {
                timer?.Dispose();
                timer = null;
            }
        }

        /// <summary>The phone's screen for Xamarin.Forms.</summary>
        sealed class PhoneInfo : DeviceInfo
        {
            public override Size PixelScreenSize => new Size(Phone.WidthPixels, Phone.HeightPixels);

            public override Size ScaledScreenSize => new Size(Phone.WidthPixels / Phone.Density, Phone.HeightPixels / Phone.Density);

            public override double ScalingFactor => Phone.Density;
        }

        /// <summary>The platform's own styles; none here.</summary>
        sealed class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        /// <summary>The app's private files, in a folder under the personal folder.</summary>
        sealed class Storage : IIsolatedStorageFile
        {
            static readonly string root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".isolated");

            static string Full(string path) => Path.Combine(root, path);

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));

            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Full(path)));
                return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
            }
        }
    }
}
