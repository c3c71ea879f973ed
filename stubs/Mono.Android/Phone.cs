// Stand-in for the phone itself (no Android type): what a launcher or a test sets on the stand-in
// Android (the network it is on, its locale, what the camera sees, the signed-in social account,
// how the user answers dialogs), its main thread, and the log of what the screen shows.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;

namespace StandIn
{
    /// <summary>
    /// The phone the stand-in Android runs on: settings, main thread, screen log.
    /// </summary>
    public static class Phone
    {
        /// <summary>The Wi-Fi network the phone is on (its SSID), or null when it is not on Wi-Fi.</summary>
        public static string Ssid;

        /// <summary>Whether the phone has mobile data when it is not on Wi-Fi.</summary>
        public static bool MobileData;

        /// <summary>Whether Wi-Fi is switched on.</summary>
        public static bool WifiEnabled = true;

        /// <summary>The Wi-Fi networks in range: a scan finds them and the phone can join them.</summary>
        public static readonly List<string> WifiInRange = new List<string>();

        /// <summary>The device's language, as Java writes it.</summary>
        public static string Locale = "pt_BR";

        /// <summary>The SIM's number, or null when the SIM does not tell it.</summary>
        public static string PhoneNumber;

        /// <summary>
        /// The phone's name lookups that are set by hand: a host the app names, and the address
        /// (scheme, host and port) that answers for it, e.g. a server's replacement on this machine.
        /// </summary>
        public static readonly Dictionary<string, string> Hosts = new Dictionary<string, string>();

        /// <summary>What the camera sees: the code a scan reads, or null (the user cancels the scan).</summary>
        public static string ScannedCode;

        /// <summary>The Facebook user's access token after sign-in, or null (the user backs out).</summary>
        public static string FacebookAccessToken;

        /// <summary>Seconds until that token expires.</summary>
        public static string FacebookExpiresIn = "5183999";

        /// <summary>The signed-in user's Graph profile (JSON with id, email, first_name, ...).</summary>
        public static string FacebookProfile;

        /// <summary>Whether Facebook's share dialog opens; when false, showing it throws.</summary>
        public static bool FacebookShareDialog = true;

        /// <summary>
        /// How the user answers dialogs, alerts and action sheets: "accept" (the positive button, or
        /// an action sheet's first button), "cancel" (the negative one), "back" (dismisses it), or a
        /// button's text. Answers queued in <see cref="Answers"/> are used first, one per dialog.
        /// </summary>
        public static string Answer = "accept";

        /// <summary>Answers for the next dialogs, in order.</summary>
        public static readonly ConcurrentQueue<string> Answers = new ConcurrentQueue<string>();

        /// <summary>The app's version name (the manifest's versionName).</summary>
        public static string VersionName = "1.0";

        /// <summary>The app's package name; by default the launched activity's assembly name.</summary>
        public static string PackageName;

        /// <summary>The screen's size in pixels and its density.</summary>
        public static int WidthPixels = 1080, HeightPixels = 1920;

        public static float Density = 2.625f;

        /// <summary>Called when the app ends the process (JavaSystem.Exit); a launcher ends itself here.</summary>
        public static Action<int> Exit;

        /// <summary>The lines the screen has shown (pages, dialogs, toasts, notifications), oldest first.</summary>
        public static readonly List<string> Lines = new List<string>();

        /// <summary>Raised for each line the screen shows.</summary>
        public static event Action<string> Printed;

        /// <summary>Exceptions the app did not catch (on a phone each one ends the app).</summary>
        public static readonly List<Exception> Crashes = new List<Exception>();

        static readonly MainLooper looper = new MainLooper();
        internal static readonly List<Activity> activities = new List<Activity>();
        internal static readonly List<(BroadcastReceiver, IntentFilter, Context)> receivers = new List<(BroadcastReceiver, IntentFilter, Context)>();
        static readonly Dictionary<Type, Service> services = new Dictionary<Type, Service>();
        static int startId;

        /// <summary>The activities that are open, the one on screen last.</summary>
        public static IReadOnlyList<Activity> Activities => activities.ToList();

        /// <summary>The activity on screen.</summary>
        public static Activity CurrentActivity => activities.LastOrDefault();

        /// <summary>The notifications in the status bar, oldest first.</summary>
        public static IReadOnlyList<Notification> Notifications
        {
            get
            {
                lock (NotificationManager.shown)
                {
                    return NotificationManager.shown.ToList();
                }
            }
        }

        /// <summary>Shows a line on the screen log (and the console).</summary>
        public static void Print(string line)
        {
            lock (Lines)
            {
                Lines.Add(line);
            }
            Console.WriteLine(line);
            Printed?.Invoke(line);
        }

        /// <summary>The answer the user gives to the next dialog.</summary>
        public static string NextAnswer()
        {
            return Answers.TryDequeue(out var answer) ? answer : Answer;
        }

        /// <summary>Whether the caller runs on the main (UI) thread.</summary>
        public static bool IsMainThread => Thread.CurrentThread == looper.Thread;

        /// <summary>Queues an action on the main thread.</summary>
        public static void Post(Action action)
        {
            looper.Post(_ => action(), null);
        }

        /// <summary>Runs a function on the main thread and waits for its result.</summary>
        public static T Run<T>(Func<T> function)
        {
            if (IsMainThread)
            {
                return function();
            }
            T result = default(T);
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                looper.Post(_ =>
                {
                    try
                    {
                        result = function();
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                    done.Set();
                }, null);
                done.Wait();
            }
            if (error != null)
            {
                throw new AggregateException(error);
            }
            return result;
        }

        /// <summary>Runs an action on the main thread and waits until it has run.</summary>
        public static void Run(Action action)
        {
            Run(() => { action(); return 0; });
        }

        /// <summary>
        /// Waits until the app is idle: nothing queued or running on the main thread, no pending
        /// async void method, no background service work, for a short quiet time. False on timeout.
        /// </summary>
        public static bool WaitIdle(TimeSpan timeout)
        {
            var end = DateTime.UtcNow + timeout;
            while (DateTime.UtcNow < end)
            {
                if (looper.Busy == 0 && DateTime.UtcNow - looper.LastWork > TimeSpan.FromMilliseconds(150))
                {
                    return true;
                }
                Thread.Sleep(20);
            }
            return false;
        }

        /// <summary>Waits until a condition, checked on the main thread, holds. False on timeout.</summary>
        public static bool WaitUntil(Func<bool> condition, TimeSpan timeout)
        {
            var end = DateTime.UtcNow + timeout;
            while (!Run(condition))
            {
                if (DateTime.UtcNow > end)
                {
                    return false;
                }
                Thread.Sleep(50);
            }
            return true;
        }

        /// <summary>Starts the app the way the launcher icon does: its MainLauncher activity.</summary>
        public static void Launch(Assembly app)
        {
            Launch(app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true));
        }

        /// <summary>Starts an activity as a new task.</summary>
        public static void Launch(Type activity)
        {
            PackageName = PackageName ?? activity.Assembly.GetName().Name.ToLowerInvariant();
            Application.Context.StartActivity(new Intent(Application.Context, activity).AddFlags(ActivityFlags.NewTask));
        }

        /// <summary>Runs work off the main thread (a service's worker); counted until it ends.</summary>
        public static void RunInBackground(Action work)
        {
            looper.OperationStarted();
            ThreadPool.QueueUserWorkItem(_ =>
            {
                try
                {
                    work();
                }
                catch (Exception e)
                {
                    Crash(e);
                }
                finally
                {
                    looper.OperationCompleted();
                }
            });
        }

        /// <summary>Finds the app's service that declares an intent filter for the action.</summary>
        public static Type FindService(string action)
        {
            return AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(a =>
            {
                try
                {
                    return a.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    return e.Types.Where(t => t != null);
                }
            }).FirstOrDefault(t => typeof(Service).IsAssignableFrom(t) && t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(action)));
        }

        internal static void Crash(Exception e)
        {
            lock (Crashes)
            {
                Crashes.Add(e);
            }
            Print($"app crashed: {e.GetType().Name}: {e.Message}");
        }

        internal static void StartActivity(Intent intent)
        {
            if (intent.Component == null)
            {
                Print($"opens: {intent.Action} {intent.Data}".TrimEnd());
                return;
            }
            Post(() =>
            {
                var previous = CurrentActivity;
                var activity = (Activity)Activator.CreateInstance(intent.Component);
                activity.Intent = intent;
                activities.Add(activity);
                previous?.Leave(previous.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true);
                activity.Enter();
            });
        }

        internal static void StartService(Intent intent)
        {
            Post(() =>
            {
                if (!services.TryGetValue(intent.Component, out var service))
                {
                    service = services[intent.Component] = (Service)Activator.CreateInstance(intent.Component);
                    service.OnCreate();
                }
                service.OnStartCommand(intent, 0, ++startId);
            });
        }

        internal static void SendBroadcast(Intent intent)
        {
            Post(() =>
            {
                foreach (var (receiver, filter, context) in receivers.ToList().Where(r => r.Item2.Action == intent.Action))
                {
                    receiver.OnReceive(context, intent);
                }
            });
        }

        /// <summary>
        /// The main thread: runs what is posted to it, one at a time, and is the synchronization
        /// context there, so awaits on it come back to it.
        /// </summary>
        sealed class MainLooper : SynchronizationContext
        {
            readonly BlockingCollection<(SendOrPostCallback, object)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
            int busy;

            public readonly Thread Thread;

            public DateTime LastWork = DateTime.UtcNow;

            public int Busy => Volatile.Read(ref busy);

            public MainLooper()
            {
                Thread = new Thread(Loop) { IsBackground = true, Name = "main" };
                Thread.Start();
            }

            void Loop()
            {
                SetSynchronizationContext(this);
                foreach (var (callback, state) in queue.GetConsumingEnumerable())
                {
                    try
                    {
                        callback(state);
                    }
                    catch (Exception e)
                    {
                        Crash(e);
                    }
                    OperationCompleted();
                }
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                OperationStarted();
                queue.Add((d, state));
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                if (IsMainThread)
                {
                    d(state);
                }
                else
                {
                    Run(() => { d(state); return 0; });
                }
            }

            public override SynchronizationContext CreateCopy() => this;

            public override void OperationStarted()
            {
                Interlocked.Increment(ref busy);
                LastWork = DateTime.UtcNow;
            }

            public override void OperationCompleted()
            {
                LastWork = DateTime.UtcNow;
                Interlocked.Decrement(ref busy);
            }
        }
    }
}
