/*
 * Turns incoming Firebase push messages into Android notifications, in-app list refreshes or
 * toasts, and keeps the device's push token in the local database. OnMessageReceived copies known
 * keys from the message's Data map into local flags and strings. It then picks one kind of payload
 * by a fixed priority and passes the title, body and a dictionary of chosen values to
 * CreateNotification. CreateNotification puts those values as extras on an intent for MainActivity
 * and picks a notification style from the keys the dictionary holds, downloading preview images or
 * video thumbnails over the network. List change, delete and exit messages instead act on the view
 * models held by Caretaker.Memento or show a toast, while FirebaseService saves each refreshed
 * token, subscribes to the "all" topic and sets a Forms property that decides whether the next
 * save updates or inserts.
 */
namespace Jalrovo.ScannPriceXamarin.Mobile.Droid.FCM
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Android.App;
    using Android.Content;
    using Android.Graphics;
    using Android.Media;
    using Android.Net;
    using Android.Support.V4.App;
   
    using Android.Util;
    using Android.Webkit;
    using Firebase.Iid;
    using Firebase.Messaging;
    using Java.Net;
    using Plugin.Toasts;
    using ScannPriceXamarin.Mobile.Resx;
    using Jalrovo.ScannPriceXamarin.Model;
    using Jalrovo.ScannPriceXamarin.Mobile.DB;
    using Jalrovo.ScannPriceXamarin.Mobile.ViewModels;
    using Xamarin.Forms;

    /// <summary>
    /// Registered for the Firebase messaging event, so Android hands pushes for this app to this
    /// service and OnMessageReceived runs once per delivered message.
    /// </summary>
    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class MyFirebaseMessagingService : FirebaseMessagingService
    {
        private const string TAG = "MyFirebaseMsgService";

        // Works in two passes: it first copies every recognised key out of message.Data into the
        // locals below, then branches on them. The defaults matter: strings start empty, so the
        // later IsNullOrEmpty checks treat a missing key as absent, and idPush and idPesquisa
        // start as "0", which is what gets passed on when the message has no IDPush or poll id.
        public override void OnMessageReceived(RemoteMessage message)
        {
            bool isListChangeNotification = false;
            bool isListDeleteNotification = false;
            bool isListExitNotification = false;
            // listName stays empty unless a delete or exit message names the list.
            string listName = string.Empty;
            string popupImageURL = string.Empty;
            string popupVideoURL = string.Empty;
            string answerA = string.Empty;
            string popupImageURLPreview = string.Empty;
            string answerB = string.Empty;
            string idPush = "0";
            string idPesquisa = "0";
            var isRegisterNotification = false;
            if (message.Data.Keys.Contains("ListChangeNotification"))
            {
                // bool.Parse accepts "true" or "false" in any letter case and throws
                // FormatException on any other text, which escapes this method.
                isListChangeNotification = bool.Parse(message.Data["ListChangeNotification"].ToString());
            }

            // The delete and exit flags are read only when NameList is also present; without it
            // the flag stays false and the message is handled like an ordinary push.
            if (message.Data.Keys.Contains("ListDeleteNotification") && message.Data.Keys.Contains("NameList"))
            {
                isListDeleteNotification = bool.Parse(message.Data["ListDeleteNotification"].ToString());
                listName = message.Data["NameList"].ToString();
            }

            if (message.Data.Keys.Contains("ListExitNotification") && message.Data.Keys.Contains("NameList"))
            {
                // An exit message sets its own flag: the owner is told, the list stays.
                isListExitNotification = bool.Parse(message.Data["ListExitNotification"].ToString());
                listName = message.Data["NameList"].ToString();
            }

            // Image, video and poll fields are read only inside this block, so a message without
            // IDPush ignores them and ends in the plain idPush "0" case below, unless it is an
            // invitation or register message.
            if (message.Data.Keys.Contains("IDPush"))
            {
                if (message.Data.Keys.Contains("PopupImageURL"))
                {
                    popupImageURL = message.Data["PopupImageURL"].ToString();
                }

                if (message.Data.Keys.Contains("PopupImageURLPreview"))
                {
                    popupImageURLPreview = message.Data["PopupImageURLPreview"].ToString();
                }

                if (message.Data.Keys.Contains("PopupVideoURL"))
                {
                    popupVideoURL = message.Data["PopupVideoURL"].ToString();
                }

                if (message.Data.Keys.Contains("RespostaA") && message.Data.Keys.Contains("RespostaB"))
                {
                    answerA = message.Data["RespostaA"].ToString();
                    answerB = message.Data["RespostaB"].ToString();
                    // IDPesquisa is read only when both answer keys exist.
                    idPesquisa = message.Data["IDPesquisa"].ToString();
                }

                idPush = message.Data["IDPush"].ToString();
            }

            if (message.Data.Keys.Contains("IsRegisterNotification"))
            {
                isRegisterNotification = bool.Parse(message.Data["IsRegisterNotification"].ToString());
            }

            // Main path for any message with data that is not a list change, delete or exit. The
            // else-if chain sets the priority: invitation, full image, image with preview, preview
            // only, two-answer poll, video, register, and last a plain notification carrying only
            // idPush. For example, Data {IDPush:"7", PopupImageURL:"a", PopupVideoURL:"v"} takes
            // the full-image branch and the video URL is dropped.
            if ((message.Data.Count > 0) && (!isListChangeNotification) && (!isListDeleteNotification) && (!isListExitNotification))
            {
                Dictionary<string, string> notificationValues = null;

                // A shared-list invitation is stored locally with status "P" and leaves
                // notificationValues null, so the user gets a plain notification with no extras;
                // IDSharedList must parse as an integer or Convert.ToInt32 throws.
                if (message.Data.Keys.Contains("IDSharedList"))
                {
                    var sharedListInvitation = new SharedListInvitation()
                    {
                        IDSharedList = Convert.ToInt32(message.Data["IDSharedList"].ToString()),
                        ListName = message.Data["ListName"].ToString(),
                        OwnerUserName = message.Data["OwnerUserName"].ToString(),
                        Status = "P"
                    };

                    this.SaveInvitationPending(sharedListInvitation);
                }
                else if (!string.IsNullOrEmpty(popupImageURL) && string.IsNullOrEmpty(popupImageURLPreview))
                {
                    // With no preview, the dictionary lacks popupImageURLPreview, so
                    // CreateNotification builds a text-style notification and the full image URL
                    // travels only as an intent extra.
                    notificationValues = new Dictionary<string, string>
                    {
                        { "popupImageURL", popupImageURL },
                        { "idPush", idPush }
                    };
                }
                else if (!string.IsNullOrEmpty(popupImageURL) && !string.IsNullOrEmpty(popupImageURLPreview))
                {
                    // With both URLs, the preview is downloaded as the big picture and the full
                    // URL rides along as an extra.
                    notificationValues = new Dictionary<string, string>
                    {
                        { "popupImageURL", popupImageURL },
                        { "popupImageURLPreview", popupImageURLPreview},
                        { "idPush", idPush }
                    };
                }
                else if (string.IsNullOrEmpty(popupImageURL) && !string.IsNullOrEmpty(popupImageURLPreview))
                {
                    notificationValues = new Dictionary<string, string>
                    {
                        { "popupImageURLPreview", popupImageURLPreview},
                        { "idPush", idPush }
                    };
                }
                else if (!string.IsNullOrEmpty(answerA) && !string.IsNullOrEmpty(answerB))
                {
                    // The poll branch needs both answers non-empty; they become the labels of the
                    // two action buttons.
                    notificationValues = new Dictionary<string, string>
                    {
                        { "RespostaA", answerA },
                        { "RespostaB", answerB },
                        { "IDPesquisa", idPesquisa },
                        { "idPush", idPush }
                    };
                }
                else if (!string.IsNullOrEmpty(popupVideoURL))
                {
                    notificationValues = new Dictionary<string, string>
                    {
                        { "PopupVideoURL", popupVideoURL },
                        { "idPush", idPush }
                    };
                }
                else if (isRegisterNotification)
                {
                    // The register payload carries no idPush, only the flag, whose string form is
                    // "True".
                    notificationValues = new Dictionary<string, string>
                    {
                       { "IsRegisterNotification", isRegisterNotification.ToString() }
                    };
                }
                else
                {
                    notificationValues = new Dictionary<string, string>
                    {
                        { "idPush", idPush }
                    };
                }

                // notificationValues is null only after the invitation branch; either way, Title
                // and Body come from the message's notification part.
                if (notificationValues != null)
                {
                    this.CreateNotification(message.GetNotification().Title, message.GetNotification().Body, notificationValues);
                }
                else
                {
                    this.CreateNotification(message.GetNotification().Title, message.GetNotification().Body, null);
                }
            }
            else
            {
                // Reached here only when Data is empty, because the outer condition failed while
                // all three list flags are false. Every local therefore keeps its default, idPush
                // is "0", and the chain below ends in its last branch, posting a plain
                // notification whose intent carries idPush "0".
                if (!isListChangeNotification && !isListDeleteNotification && !isListExitNotification)
                {
                    if (string.IsNullOrEmpty(idPush))
                    {
                        this.CreateNotification(message.GetNotification().Title, message.GetNotification().Body);
                        return;
                    }

                    Dictionary<string, string> notificationValues = null;

                    if (!string.IsNullOrEmpty(popupImageURL))
                    {
                        notificationValues = new Dictionary<string, string>
                        {
                            { "popupImageURL", popupImageURL },
                            { "idPush", idPush }
                        };
                    }
                    else if (!string.IsNullOrEmpty(popupImageURL) && !string.IsNullOrEmpty(popupImageURLPreview))
                    {
                        notificationValues = new Dictionary<string, string>
                        {
                            { "popupImageURL", popupImageURL },
                            { "popupImageURLPreview", popupImageURLPreview },
                            { "idPush", idPush }
                        };
                    }
                    else if (string.IsNullOrEmpty(popupImageURL) && !string.IsNullOrEmpty(popupImageURLPreview))
                    {
                        notificationValues = new Dictionary<string, string>
                        {
                            { "popupImageURLPreview", popupImageURLPreview },
                            { "idPush", idPush }
                        };
                    }
                    else if (!string.IsNullOrEmpty(answerA) && !string.IsNullOrEmpty(answerB))
                    {
                        notificationValues = new Dictionary<string, string>
                        {
                            { "RespostaA", answerA },
                            { "RespostaB", answerB },
                            { "IDPesquisa", idPesquisa },
                            { "idPush", idPush }
                        };
                    }
                    else if (!string.IsNullOrEmpty(popupVideoURL))
                    {
                        notificationValues = new Dictionary<string, string>
                        {
                            { "PopupVideoURL", popupVideoURL },
                            { "idPush", idPush }
                        };
                    }
                    else if (isRegisterNotification)
                    {
                        notificationValues = new Dictionary<string, string>
                        {
                        { "IsRegisterNotification", isRegisterNotification.ToString() }
                        };
                    }
                    else
                    {
                        notificationValues = new Dictionary<string, string>
                        {
                            { "idPush", idPush }
                        };
                    }

                    this.CreateNotification(message.GetNotification().Title, message.GetNotification().Body, notificationValues);
                }
                else
                {
                    // Change and delete messages act only when Caretaker.Memento is set and are
                    // otherwise dropped. A change message, even one that also carries a delete or
                    // exit flag, just reloads the main view model.
                    if (Caretaker.Memento != null && isListChangeNotification)
                    {
                        Caretaker.Memento.State.VM.LoadAsync();
                    }
                    else if (Caretaker.Memento != null && !isListChangeNotification && isListDeleteNotification != false && !isListExitNotification)
                    {
                        // The list-selection view model is touched only while it is alive.
                        if (Caretaker.Memento.State.VM.SelectShoppingListViewModel_.IsAlive)
                        {
                            Caretaker.Memento.State.VM.SelectShoppingListViewModel_.LoadAsync();
                           
                            // LoadAsync is not awaited, so the selected list is looked up in
                            // ListShoppings as it stands at this moment.
                            ListShopping listToDeselect =
                                Caretaker.Memento.State.VM.SelectShoppingListViewModel_.ListShoppings?.FirstOrDefault(x => x.IsSelected);
                            // If the deleted list is the one the user has selected (case-sensitive
                            // name match), the app returns to its main page on the UI thread.
                            // Before that, it stores the SelectShoppingListPage type under
                            // selectedPageBeforeUserRegistration.
                            if (listToDeselect != null && listToDeselect.IsSelected && listToDeselect.ListName.Equals(listName))
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    Xamarin.Forms.Application.Current.Properties["selectedPageBeforeUserRegistration"] = typeof(ScannPriceXamarin.Mobile.View.SelectShoppingListPage);
                                    App.Current.ShowMainPage();
                                });
                            }

                            // Setting ListShoppings to null before the second LoadAsync drops the
                            // collection that still holds the deleted list, so the reload does not
                            // start from it.
                            Caretaker.Memento.State.VM.SelectShoppingListViewModel_.ListShoppings = null;
                            Caretaker.Memento.State.VM.SelectShoppingListViewModel_.LoadAsync();
                        }
                    }
                    else if (!isListChangeNotification && !isListDeleteNotification)
                    {
                        // A guest left the list: its owner is told.
                        if (isListExitNotification)
                        {
                            // While the Forms app is running, the exit message is shown as a
                            // 10-second success toast on the UI thread; otherwise it becomes a
                            // system notification with no extras.
                            if (App.Current != null)
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    DependencyService.Get<IToastNotificator>().Notify(ToastNotificationType.Success, message.GetNotification().Title, message.GetNotification().Body, TimeSpan.FromSeconds(10), null, true);
                                });
                            }
                            else
                            {
                                this.CreateNotification(message.GetNotification().Title, message.GetNotification().Body);
                            }
                        }
                    }
                }
            }
        }

        // Builds and posts one notification. Every entry of parameters becomes a string extra on
        // an intent for MainActivity, and the keys then choose the style: popupImageURLPreview
        // first, then PopupVideoURL, then the RespostaA/RespostaB pair, then
        // IsRegisterNotification, else big text. A null or unmatched dictionary gives the big-text
        // form.
        private void CreateNotification(string title, string desc, Dictionary<string, string> parameters = null)
        {
            // If the notification service cannot be obtained, the notification is still built but
            // never posted.
            NotificationManager manager = GetSystemService(Context.NotificationService) as NotificationManager;
            Intent intent = new Intent(this, typeof(MainActivity));

            if (parameters != null)
            {
                foreach (var item in parameters)
                {
                    intent.PutExtra(item.Key, item.Value);
                }
            }

            // Request code 0 with UpdateCurrent: Android treats intents for MainActivity that
            // differ only in extras as the same PendingIntent, so each new notification replaces
            // the extras behind earlier ones still on screen.
            PendingIntent pendingIntent = PendingIntent.GetActivity(this, 0, intent, PendingIntentFlags.UpdateCurrent);
            // The id is the millisecond part of the clock, 0 to 999; posting under an id that is
            // still shown replaces that notification instead of adding one.
            var notificationID = DateTime.Now.Millisecond;
            Notification notification = null;
            var defaultSoundUri = RingtoneManager.GetDefaultUri(RingtoneType.Notification);

            if (parameters != null)
            {
                if (parameters.Where(x => x.Key == "popupImageURLPreview").Any())
                {
                    URL imageURL = null;
                    if (parameters.Where(x => x.Key == "popupImageURLPreview").Any())
                    {
                        imageURL = new URL(parameters.Where(x => x.Key == "popupImageURLPreview").FirstOrDefault().Value);
                    }

                    Bitmap logotipo = null;
                    // If the download or decoding fails, the exception is ignored, logotipo stays
                    // null and the notification is still built with it.
                    try
                    {
                        logotipo = BitmapFactory.DecodeStream(imageURL.OpenConnection().InputStream);
                    }
                    catch (Exception)
                    {
                    }

                    // Tapping opens MainActivity with the extras; desc serves both as content text
                    // and as big-picture summary.
                    notification = new Notification.Builder(this)
                    .SetContentTitle(title)
                    .SetSmallIcon(Resource.Drawable.smallIcon)
                    .SetContentIntent(pendingIntent)
                    .SetContentText(desc)
                    .SetStyle(new Notification.BigPictureStyle()
                    .SetSummaryText(desc)
                    .BigPicture(logotipo))
                    .SetSound(defaultSoundUri)
                    .SetAutoCancel(true)
                    .Build();
                }
                else if (parameters.Where(x => x.Key == "PopupVideoURL").Any())
                {
                   
                    string videoURL = parameters.Where(x => x.Key == "PopupVideoURL").FirstOrDefault().Value;
                    var youtubeUrl = "watch?v=";
                    var index = videoURL.IndexOf(youtubeUrl, StringComparison.CurrentCultureIgnoreCase);
                    // A link without "watch?v=", such as "https://youtu.be/ID", ends with the id.
                    var videoID = index < 0 ? videoURL.Substring(videoURL.LastIndexOf('/') + 1) : videoURL.Substring(index + youtubeUrl.Length);
                    URL imageURL = new URL(string.Format("https://{0}.youtube.com/vi/{1}/{2}", "img", videoID, "hqdefault.jpg"));
                    Bitmap logotipo = BitmapFactory.DecodeStream(imageURL.OpenConnection().InputStream);
                    string defaultOpenURL = parameters.Where(x => x.Key == "PopupVideoURL").FirstOrDefault().Value;

                    // Tapping a video notification opens the video URL with ACTION_VIEW, in
                    // whatever app handles the link, instead of the MainActivity intent; desc
                    // appears only as the picture's summary.
                    Intent openURLIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(defaultOpenURL));
                    openURLIntent.PutExtra("notificationID", notificationID);
                    PendingIntent defaultOpenURLPendingIntent = PendingIntent.GetActivity(this, 0, openURLIntent, 0);

                    notification = new Notification.Builder(this)
                    .SetContentTitle(title)
                    .SetSmallIcon(Resource.Drawable.smallIcon)
                    .SetContentIntent(defaultOpenURLPendingIntent)
                    .SetStyle(new Notification.BigPictureStyle().BigPicture(logotipo).SetSummaryText(desc))
                    .SetSound(defaultSoundUri)
                    .SetAutoCancel(true)
                    .Build();
                }
                else
                {
                    // A poll shows two action buttons labelled with the answers. Both start
                    // QuestionService with the same extras, notificationID and IDPesquisa, while
                    // the body tap still opens MainActivity.
                    if (parameters.Where(x => x.Key == "RespostaA").Any() && parameters.Where(x => x.Key == "RespostaB").Any())
                    {
                        var answerA = parameters.Where(x => x.Key == "RespostaA").FirstOrDefault().Value;
                        var answerB = parameters.Where(x => x.Key == "RespostaB").FirstOrDefault().Value;
                        // If IDPesquisa is absent, FirstOrDefault returns a default pair and
                        // pollId is null.
                        var pollId = parameters.Where(x => x.Key == "IDPesquisa").FirstOrDefault().Value;
                        intent = new Intent(this, typeof(QuestionService));
                        intent.PutExtra("notificationID", notificationID);
                        intent.PutExtra("IDPesquisa", pollId);

                        // The same intent is reused, and changing its action between the two
                        // GetService calls yields two distinct PendingIntents, since Android
                        // compares actions when matching them. ACTION1 goes with the first answer
                        // and ACTION2 with the second.
                        intent.SetAction(QuestionService.ACTION1);
                        PendingIntent pendingAccept = PendingIntent.GetService(this, 0, intent, PendingIntentFlags.UpdateCurrent);

                        intent.SetAction(QuestionService.ACTION2);
                        PendingIntent pendingRefuse = PendingIntent.GetService(this, 0, intent, PendingIntentFlags.UpdateCurrent);

                        notification = new Notification.Builder(this)
                         .SetContentTitle(title)
                         .SetSmallIcon(Resource.Drawable.smallIcon)
                         .SetContentIntent(pendingIntent)
                         .SetContentText(desc)
                         .SetAutoCancel(true)
                         .AddAction(Resource.Drawable.opcaoA, answerA, pendingAccept)
                         .AddAction(Resource.Drawable.opcaoB, answerB, pendingRefuse)
                         .SetStyle(new Notification.BigTextStyle().BigText(desc))
                         .SetSound(defaultSoundUri)
                         .Build();
                    }
                    else if (parameters.Where(x => x.Key == "IsRegisterNotification").Any())
                    {
                        // A register notification gets one OK button that starts
                        // RegisterNotificationService, with QuestionService.ACTION1 as its action
                        // and notificationID as an extra.
                        intent = new Intent(this, typeof(RegisterNotificationService));
                        intent.PutExtra("notificationID", notificationID);

                        intent.SetAction(QuestionService.ACTION1);
                        PendingIntent pendingAccept = PendingIntent.GetService(this, 0, intent, PendingIntentFlags.UpdateCurrent);

                        notification = new Notification.Builder(this)
                         .SetContentTitle(title)
                         .SetSmallIcon(Resource.Drawable.smallIcon)
                         .SetContentIntent(pendingIntent)
                         .SetContentText(desc)
                         .SetAutoCancel(true)
                         .AddAction(Resource.Drawable.opcaoA, AppResources.ok, pendingAccept)
                         .SetStyle(new Notification.BigTextStyle().BigText(desc))
                         .SetSound(defaultSoundUri)
                         .Build();
                    }
                    else
                    {
                        notification = new Notification.Builder(this)
                           .SetContentTitle(title)
                           .SetSmallIcon(Resource.Drawable.smallIcon)
                           .SetContentIntent(pendingIntent)
                           .SetContentText(desc)
                           .SetStyle(new Notification.BigTextStyle().BigText(desc))
                           .SetSound(defaultSoundUri)
                           .SetAutoCancel(true)
                           .Build();
                    }
                }
            }
            else
            {
                notification = new Notification.Builder(this)
                           .SetContentTitle(title)
                           .SetSmallIcon(Resource.Drawable.smallIcon)
                           .SetContentIntent(pendingIntent)
                           .SetContentText(desc)
                           .SetStyle(new Notification.BigTextStyle().BigText(desc))
                           .SetSound(defaultSoundUri)
                           .SetAutoCancel(true)
                           .Build();
            }

            if (manager != null)
            {
                manager.Notify(notificationID, notification);
            }
        }

        // Stores the invitation through a new ScannPriceDataBase wrapper over a fresh SQLite
        // connection. Any exception is swallowed, so a failed save leaves no record, while
        // OnMessageReceived still posts the notification.
        public void SaveInvitationPending(SharedListInvitation listInvitation)
        {
            try
            {
                ScannPriceDataBase<SharedListInvitation> dbInvitation = new ScannPriceDataBase<SharedListInvitation>(new Jalrovo.ScannPriceXamarin.Mobile.Droid.DB.SQLiteDroid().GetConnection());
                dbInvitation.SaveItem(listInvitation);
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Registered for the instance-ID event, so Firebase calls OnTokenRefresh whenever the device's
    /// push token changes.
    /// </summary>
    [Service]
    [IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    public class FirebaseService : FirebaseInstanceIdService
    {
        private const string TAG = "MyFirebaseIIDService";

        // Application.Current is null when the app's Forms layer is not running; the token is
        // then saved over the stored one.
        public override void OnTokenRefresh()
        {
            // Order matters: SaveTokenInLocalDB reads isToUpdateToken before it is set to true
            // below. The first refresh in a running app, before the flag exists, inserts a new row
            // and later ones update it. Any failure, including in the database calls, is only
            // logged.
            try
            {
                var refreshedToken = FirebaseInstanceId.Instance.Token;
                Log.Debug(TAG, "Refreshed token received");
                SaveTokenInLocalDB(refreshedToken);
                Subscribe();
                if (Xamarin.Forms.Application.Current != null)
                    Xamarin.Forms.Application.Current.Properties["isToUpdateToken"] = true;
            }
            catch (Exception e)
            {
                Log.Debug("FirebaseService", "Failed to get a registration token " + e);
            }
        }

        private void SaveTokenInLocalDB(string token)
        {
            var notification = new NotificationToken();
            notification.Token = token;
            notification.IsAndroid = true;

            // && binds tighter than ||, so the update path runs when Forms is not running, or when
            // isToUpdateToken exists and is true; otherwise a new row is inserted with IsToUpdate
            // false.
            if (Xamarin.Forms.Application.Current == null || Xamarin.Forms.Application.Current.Properties.Keys.Contains("isToUpdateToken") && (bool)Xamarin.Forms.Application.Current.Properties["isToUpdateToken"])
            {
                // The update path rewrites the first stored token row under its ID, marked
                // IsToUpdate. With no stored row, it returns without saving anything.
                var nToken = App.NotificationToken.GetItems().FirstOrDefault();

                int? id = nToken?.ID;

                if (id == null)
                {
                    return;
                }

                notification.ID = id.Value;
                notification.IsToUpdate = true;

                App.NotificationToken.Update(notification);

                // The stored user, if any, takes the new token and platform and is saved through
                // CreateUserViewModel.Update.
                var user = App.DatabaseUser.GetItems().FirstOrDefault();
                if (user == null)
                {
                    return;
                }

                user.NotificationToken = notification.Token;
                user.IsAndroid = notification.IsAndroid;
                new CreateUserViewModel().Update(user);
            }
            else
            {
                notification.IsToUpdate = false;
                App.NotificationToken.SaveItem(notification);
            }
        }

        private static void Subscribe()
        {
            // Subscribing on every refresh keeps this device on the "all" topic, so topic-wide
            // pushes reach it.
            FirebaseMessaging.Instance.SubscribeToTopic("all");
        }
    }
}
