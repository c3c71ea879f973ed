// Stand-in for Mono.Android's Android.App: activities and services with their lifecycle, the
// application context, notifications (kept, printed, tappable), pending intents and alert dialogs
// (printed and answered from the phone's setting). Draws nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using StandIn;

namespace Android.App
{
    /// <summary>Declares an activity (the manifest entry).</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }

        public string Icon { get; set; }

        public string Theme { get; set; }

        public bool MainLauncher { get; set; }

        public bool NoHistory { get; set; }

        public ConfigChanges ConfigurationChanges { get; set; }
    }

    /// <summary>Declares a service (the manifest entry).</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
    }

    /// <summary>The intents a component receives (the manifest entry).</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
    }

    /// <summary>
    /// A screen of the app. The phone creates it when it is started and calls its lifecycle.
    /// </summary>
    public class Activity : Context
    {
        bool created, started;

        /// <summary>The intent that started the activity.</summary>
        public Intent Intent { get; set; }

        /// <summary>The view with focus; nothing has focus on this screen.</summary>
        public View CurrentFocus => null;

        /// <summary>Whether the activity has been finished.</summary>
        public bool IsFinishing { get; private set; }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual void OnCreate(Bundle savedInstanceState, PersistableBundle persistentState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        /// <summary>The Back key: by default the activity finishes.</summary>
        public virtual void OnBackPressed()
        {
            Finish();
        }

        public void RunOnUiThread(Action action)
        {
            if (Phone.IsMainThread)
            {
                action();
            }
            else
            {
                Phone.Post(action);
            }
        }

        public void Finish()
        {
            if (!IsFinishing)
            {
                IsFinishing = true;
                var onTop = Phone.CurrentActivity == this;
                Phone.activities.Remove(this);
                Leave(false);
                OnDestroy();
                if (onTop)
                {
                    Phone.CurrentActivity?.Enter();
                }
            }
        }

        public void FinishAndRemoveTask()
        {
            Phone.Print($"{GetType().Name} closes");
            Finish();
        }

        /// <summary>Comes on screen: created the first time, then started and resumed.</summary>
        internal void Enter()
        {
            if (!created)
            {
                created = true;
                OnCreate(null);
            }
            if (!started && !IsFinishing)
            {
                started = true;
                OnStart();
                OnResume();
            }
        }

        /// <summary>Another activity covers it: paused and stopped, or finished (no history).</summary>
        internal void Leave(bool finish)
        {
            if (finish)
            {
                Finish();
            }
            else if (started)
            {
                started = false;
                OnPause();
                OnStop();
            }
        }
    }

    /// <summary>
    /// The app's process-wide context.
    /// </summary>
    public class Application : Context
    {
        static readonly Application context = new Application();

        static Application()
        {
            // Android gives the app its own files folder, where SpecialFolder.Personal points.
            Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create);
        }

        public static Context Context => context;
    }

    /// <summary>
    /// A component that runs without a screen; the phone creates it when it is started.
    /// </summary>
    public class Service : Context
    {
        public virtual void OnCreate()
        {
        }

        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            return StartCommandResult.Sticky;
        }
    }

    /// <summary>
    /// A service that handles each intent it is started with on a worker thread.
    /// </summary>
    public abstract class IntentService : Service
    {
        protected abstract void OnHandleIntent(Intent intent);

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            Phone.RunInBackground(() => OnHandleIntent(intent));
            return StartCommandResult.NotSticky;
        }
    }

    public enum StartCommandResult
    {
        Sticky = 1,
        NotSticky = 2,
        RedeliverIntent = 3
    }

    [Flags]
    public enum StartCommandFlags
    {
        Redelivery = 1,
        Retry = 2
    }

    /// <summary>
    /// A notification in the status bar. The host taps it (<see cref="Tap"/>) or one of its
    /// buttons (<see cref="Press"/>).
    /// </summary>
    public class Notification : Java.Lang.Object
    {
        public int Id { get; internal set; }

        public string Title { get; private set; }

        public string Text { get; private set; }

        public int SmallIcon { get; private set; }

        public PendingIntent ContentIntent { get; private set; }

        public Style NotificationStyle { get; private set; }

        public Android.Net.Uri Sound { get; private set; }

        public bool AutoCancel { get; private set; }

        public IReadOnlyList<Action> Actions { get; private set; } = new List<Action>();

        public override string ToString()
        {
            var text = NotificationStyle is BigTextStyle big ? big.Text : NotificationStyle is BigPictureStyle picture ? Text ?? picture.SummaryText : Text;
            return $"notification: {Title} - {text}" + (Actions.Count > 0 ? $" [{string.Join(" | ", Actions.Select(a => a.Title))}]" : "");
        }

        /// <summary>The user taps the notification: its content intent is sent.</summary>
        public void Tap()
        {
            Phone.Print($"taps {this}");
            if (AutoCancel)
            {
                ((NotificationManager)Application.Context.GetSystemService(Context.NotificationService)).Cancel(Id);
            }
            ContentIntent?.Send();
        }

        /// <summary>The user taps one of its buttons (by its title): its intent is sent.</summary>
        public void Press(string title)
        {
            Phone.Print($"presses {title} on {this}");
            Actions.First(a => a.Title == title).ActionIntent.Send();
        }

        /// <summary>A button of the notification.</summary>
        public class Action
        {
            internal Action(int icon, string title, PendingIntent intent)
            {
                Icon = icon;
                Title = title;
                ActionIntent = intent;
            }

            public int Icon { get; }

            public string Title { get; }

            public PendingIntent ActionIntent { get; }
        }

        /// <summary>Builds a notification; each setter returns the builder.</summary>
        public class Builder : Java.Lang.Object
        {
            readonly Notification notification = new Notification();
            readonly List<Action> actions = new List<Action>();

            public Builder(Context context)
            {
            }

            public Builder SetContentTitle(string title) => Set(() => notification.Title = title);

            public Builder SetContentText(string text) => Set(() => notification.Text = text);

            public Builder SetSmallIcon(int icon) => Set(() => notification.SmallIcon = icon);

            public Builder SetContentIntent(PendingIntent intent) => Set(() => notification.ContentIntent = intent);

            public Builder SetStyle(Style style) => Set(() => notification.NotificationStyle = style);

            public Builder SetSound(Android.Net.Uri sound) => Set(() => notification.Sound = sound);

            public Builder SetAutoCancel(bool autoCancel) => Set(() => notification.AutoCancel = autoCancel);

            public Builder AddAction(int icon, string title, PendingIntent intent) => Set(() => actions.Add(new Action(icon, title, intent)));

            public Notification Build()
            {
                notification.Actions = actions.ToList();
                return notification;
            }

            Builder Set(System.Action set)
            {
                set();
                return this;
            }
        }

        /// <summary>How an expanded notification looks.</summary>
        public abstract class Style : Java.Lang.Object
        {
        }

        /// <summary>A big picture with a summary.</summary>
        public class BigPictureStyle : Style
        {
            public Bitmap Picture { get; private set; }

            public string SummaryText { get; private set; }

            public BigPictureStyle SetSummaryText(string text)
            {
                SummaryText = text;
                return this;
            }

            public BigPictureStyle BigPicture(Bitmap picture)
            {
                Picture = picture;
                return this;
            }
        }

        /// <summary>A long text.</summary>
        public class BigTextStyle : Style
        {
            public string Text { get; private set; }

            public BigTextStyle BigText(string text)
            {
                Text = text;
                return this;
            }
        }
    }

    /// <summary>
    /// Posts notifications to the status bar, where they stay until tapped or cancelled.
    /// </summary>
    public class NotificationManager : Java.Lang.Object
    {
        internal static readonly List<Notification> shown = new List<Notification>();

        internal NotificationManager()
        {
        }

        /// <summary>Shows the notification; one with the same id is replaced.</summary>
        public void Notify(int id, Notification notification)
        {
            lock (shown)
            {
                Cancel(id);
                notification.Id = id;
                shown.Add(notification);
            }
            Phone.Print(notification.ToString());
        }

        public void Cancel(int id)
        {
            lock (shown)
            {
                shown.RemoveAll(n => n.Id == id);
            }
        }
    }

    [Flags]
    public enum PendingIntentFlags
    {
        UpdateCurrent = 0x08000000
    }

    /// <summary>
    /// An intent kept to be sent later, as the app that made it. As on Android, asking again with
    /// the same kind, request code and an equal intent (action, data, component, categories; extras
    /// not compared) gives the same pending intent, with the new extras under UpdateCurrent.
    /// </summary>
    public class PendingIntent : Java.Lang.Object
    {
        static readonly List<PendingIntent> all = new List<PendingIntent>();
        readonly bool service;
        readonly int requestCode;

        PendingIntent(bool service, int requestCode, Intent intent)
        {
            this.service = service;
            this.requestCode = requestCode;
            Intent = intent;
        }

        /// <summary>A copy of the intent it sends.</summary>
        public Intent Intent { get; private set; }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get(false, requestCode, intent, flags);

        public static PendingIntent GetService(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get(true, requestCode, intent, flags);

        static PendingIntent Get(bool service, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            lock (all)
            {
                var same = all.FirstOrDefault(p => p.service == service && p.requestCode == requestCode && p.Intent.FilterEquals(intent));
                if (same == null)
                {
                    all.Add(same = new PendingIntent(service, requestCode, new Intent(intent)));
                }
                else if (flags.HasFlag(PendingIntentFlags.UpdateCurrent))
                {
                    same.Intent = new Intent(intent);
                }
                return same;
            }
        }

        /// <summary>Starts its activity or service with (a copy of) its intent.</summary>
        public void Send()
        {
            if (service)
            {
                Application.Context.StartService(new Intent(Intent));
            }
            else
            {
                Application.Context.StartActivity(new Intent(Intent));
            }
        }
    }

    /// <summary>
    /// A dialog on screen; the phone answers it from <see cref="Phone.Answer"/>.
    /// </summary>
    public class AlertDialog : Java.Lang.Object, IDialogInterface
    {
        AlertDialog()
        {
        }

        /// <summary>Builds a dialog; each setter returns the builder.</summary>
        public class Builder : Java.Lang.Object
        {
            string title, message, positive, negative;
            System.Action<IDialogInterface, int> onPositive, onNegative;
            IDialogInterfaceOnCancelListener onCancel;

            public Builder(Context context)
            {
            }

            public Builder SetTitle(string title) => Set(() => this.title = title);

            public Builder SetMessage(string message) => Set(() => this.message = message);

            public Builder SetPositiveButton(string text, IDialogInterfaceOnClickListener listener) => Set(() => { positive = text; onPositive = listener.OnClick; });

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Set(() => { positive = text; onPositive = (d, w) => handler(d, new DialogClickEventArgs(w)); });

            public Builder SetNegativeButton(string text, IDialogInterfaceOnClickListener listener) => Set(() => { negative = text; onNegative = listener.OnClick; });

            public Builder SetOnCancelListener(IDialogInterfaceOnCancelListener listener) => Set(() => onCancel = listener);

            /// <summary>Shows the dialog (it is printed); the user's answer comes after.</summary>
            public AlertDialog Show()
            {
                var dialog = new AlertDialog();
                var buttons = new[] { positive, negative }.Where(b => b != null);
                Phone.Print($"dialog: {title} - {message} [{string.Join(" | ", buttons)}]");
                var answer = Phone.NextAnswer();
                Phone.Post(() =>
                {
                    if ((answer == "accept" || answer == positive) && onPositive != null)
                    {
                        Phone.Print($"dialog answered: {positive}");
                        onPositive(dialog, (int)DialogButtonType.Positive);
                    }
                    else if ((answer == "cancel" || answer == negative) && onNegative != null)
                    {
                        Phone.Print($"dialog answered: {negative}");
                        onNegative(dialog, (int)DialogButtonType.Negative);
                    }
                    else
                    {
                        Phone.Print("dialog dismissed");
                        onCancel?.OnCancel(dialog);
                    }
                });
                return dialog;
            }

            Builder Set(System.Action set)
            {
                set();
                return this;
            }
        }
    }
}
