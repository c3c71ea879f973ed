// Stand-in for the Xamarin Firebase Messaging and Instance ID bindings (Firebase.Messaging,
// Firebase.Iid): the push and token services the app derives from, push messages made by the host
// with their data and notification, the device's token and its topics. Push delivers a message
// (or a token refresh) to the app's service declared for it, as Android does, on a worker thread.
using System;
using System.Collections.Generic;
using Android.App;
using StandIn;

namespace Firebase.Messaging
{
    /// <summary>The service that receives push messages.</summary>
    public class FirebaseMessagingService : Service
    {
        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }
    }

    /// <summary>A push message: its data, and its notification part when it has one.</summary>
    public class RemoteMessage : Java.Lang.Object
    {
        readonly Notification notification;

        public RemoteMessage(IDictionary<string, string> data, Notification notification = null)
        {
            Data = data;
            this.notification = notification;
        }

        public IDictionary<string, string> Data { get; }

        /// <summary>The notification part, or null for a data-only message.</summary>
        public Notification GetNotification() => notification;

        /// <summary>The notification part of a message.</summary>
        public class Notification : Java.Lang.Object
        {
            public Notification(string title, string body)
            {
                Title = title;
                Body = body;
            }

            public string Title { get; }

            public string Body { get; }
        }
    }

    /// <summary>The device's push subscriptions.</summary>
    public class FirebaseMessaging : Java.Lang.Object
    {
        FirebaseMessaging()
        {
        }

        public static FirebaseMessaging Instance { get; } = new FirebaseMessaging();

        /// <summary>The topics the device is subscribed to.</summary>
        public List<string> Topics { get; } = new List<string>();

        public void SubscribeToTopic(string topic)
        {
            lock (Topics)
            {
                Topics.Add(topic);
            }
        }
    }
}

namespace Firebase.Iid
{
    /// <summary>The service told when the device's token changes.</summary>
    public class FirebaseInstanceIdService : Service
    {
        public virtual void OnTokenRefresh()
        {
        }
    }

    /// <summary>The device's identity for push messages.</summary>
    public class FirebaseInstanceId : Java.Lang.Object
    {
        FirebaseInstanceId()
        {
        }

        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();

        /// <summary>The device's push token.</summary>
        public string Token { get; set; } = Guid.NewGuid().ToString("N");
    }
}

namespace StandIn
{
    using Firebase.Iid;
    using Firebase.Messaging;

    /// <summary>Firebase's side of pushes: delivers them to the app's services.</summary>
    public static class Push
    {
        /// <summary>A push message arrives: the app's messaging service receives it.</summary>
        public static void Send(RemoteMessage message)
        {
            Start<FirebaseMessagingService>("com.google.firebase.MESSAGING_EVENT", s => s.OnMessageReceived(message));
        }

        /// <summary>The device gets a new token: the app's token service is told.</summary>
        public static void RefreshToken(string token)
        {
            FirebaseInstanceId.Instance.Token = token;
            Start<FirebaseInstanceIdService>("com.google.firebase.INSTANCE_ID_EVENT", s => s.OnTokenRefresh());
        }

        static void Start<T>(string action, Action<T> deliver) where T : Service
        {
            var service = (T)Activator.CreateInstance(Phone.FindService(action));
            service.OnCreate();
            Phone.RunInBackground(() => deliver(service));
        }
    }
}
