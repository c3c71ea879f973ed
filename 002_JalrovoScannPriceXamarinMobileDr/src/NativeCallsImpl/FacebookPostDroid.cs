/*
 * Shares a link on Facebook. It first tries the SDK share dialog in web mode. If showing that
 * dialog throws, it asks the user and posts to the feed through the Graph API with the token of
 * the first stored user. PostToWall returns true when the dialog shows or the user declines the
 * question, and returns the post's outcome otherwise. FacebookCallback adapts the SDK callback
 * interface to three optional delegates and casts a success result to the requested Java type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Facebook.Share.Widget;
using Xamarin.Facebook.Share.Model;
using Xamarin.Facebook;
using Android.Widget;
using Facebook;
using Newtonsoft.Json;
using Jalrovo.ScannPriceXamarin.Mobile.NativeCallsInterfaces;
using Jalrovo.ScannPriceXamarin.Model;
using Android.Util;
using Xamarin.Facebook.Internal;

namespace Jalrovo.ScannPriceXamarin.Mobile.Droid.NativeCallsImpl
{
    /// <summary>
    /// Each handler may be left unset, and the matching callback then does nothing; the getters are
    /// private, so outside code can only assign handlers.
    /// </summary>
    internal class FacebookCallback<TResult>
        : Java.Lang.Object, IFacebookCallback
        where TResult : Java.Lang.Object
    {
        public Action HandleCancel { private get; set; }
        public Action<FacebookException> HandleError { private get; set; }
        public Action<TResult> HandleSuccess { private get; set; }


        public void OnCancel()
        {
            HandleCancel?.Invoke();
        }

        public void OnError(FacebookException error)
        {
            HandleError?.Invoke(error);
        }

        public void OnSuccess(Java.Lang.Object result)
        {
            // JavaCast converts the Java object to TResult through JNI before the handler receives
            // it.
            HandleSuccess?.Invoke(result.JavaCast<TResult>());
        }
    }

    public class FacebookPostDroid : IFacebookPost
    {
        private string codeToPreview = "&feature=share";

        public async Task<bool> PostToWall(string urlImage, string message, string name, string link, string description)
        {
            // Read before sharing and may be null when no user is stored; it is used only on the
            // fallback path.
            User user = App.DatabaseUser.GetItems().FirstOrDefault();

            using (var builder = new ShareLinkContent.Builder())
            {
                var builderOpenGraph = new ShareOpenGraphObject.Builder();

                if (!string.IsNullOrEmpty(link) && link.ToLower().Contains("youtube"))
                {
                    link = string.Format(link + "{0}", codeToPreview);

                    builderOpenGraph.PutString("og:title", "ScannPrice");
                    builderOpenGraph.PutString("og:description", link);
                    builderOpenGraph.PutString("og:url", link);
                    
                } else
                {
                    builderOpenGraph.PutString("og:title", "ScannPrice");
                    builderOpenGraph.PutString("og:description", description);
                    builderOpenGraph.PutString("og:url", link);

                    builderOpenGraph.PutString("og:image", urlImage);
                }
                ShareOpenGraphObject @object = builderOpenGraph.Build();



                // The object is wrapped in an og.likes action, and the content previews it under
                // the name "object", which must match the key given to PutObject.
                var actionBuilder = new ShareOpenGraphAction.Builder();
                actionBuilder.SetActionType("og.likes");
                actionBuilder.PutObject("object", @object);
                ShareOpenGraphAction action = actionBuilder.Build();

                var contentBuilder = new ShareOpenGraphContent.Builder();
                contentBuilder.SetPreviewPropertyName("object");
                contentBuilder.SetAction(action);
                ShareOpenGraphContent content = contentBuilder.Build();

                using (var shareDialog = new ShareDialog(MainActivity.MainActivityInstance))
                {
                    try
                    {
                        // Only an exception thrown by Show reaches the feed fallback; once the
                        // dialog is shown, the method returns true whatever the user does in it.
                        shareDialog.Show(content, ShareDialog.Mode.Web);
                    } catch (Exception e)
                    {
                        // Declining the question ends the method with true and posts nothing.
                        if (!await App.ShowQuestion("ScannPrice", "Deseja compartilhar na sua linha do tempo?", "Ok", "Cancelar")) return true;
                        
                        // user comes from FirstOrDefault and can be null: then there is no token
                        // and the not-logged-in error below is thrown.
                        var client = new FacebookClient(user?.AccessToken);

                        dynamic parameters = new System.Dynamic.ExpandoObject();

                        if (user?.AccessToken != null)
                        {
                            parameters.link = link;
                            parameters.picture = urlImage;
                            parameters.name = name;
                            parameters.caption = "https://store.example/";
                            parameters.description = description;
                            parameters.actions = new { name = "Bem-vindo à nossa loja!", link = "https://store.example/" };

                            // A faulted post gives false rather than an exception, and then no
                            // success toast.
                            var result = await client.PostTaskAsync("me/feed", (object)parameters).ContinueWith(t =>
                            {
                                if (!t.IsFaulted)
                                {
                                    // The new post's id is read from the response but not used;
                                    // only whether the post task faulted decides the result.
                                    var id = (string)((IDictionary<string, object>)t.Result)["id"];
                                    return true;
                                }
                                return false;
                            });

                            if (result)
                                App.ShowToast(Plugin.Toasts.ToastNotificationType.Success, "ScannPrice", "Compartilhado em sua linha do tempo!");
                            return result;
                        }
                        else
                        {
                            throw new Exception("Not Logged In. Please Log In First");
                        }
                    }
                    // Reached when the share dialog was shown without throwing.
                    return true;
                }
            }
        }

        /// <summary>
        /// Shows a one-button alert on the main context; any exception while building or showing it
        /// is swallowed.
        /// </summary>
        private static void ShowAlert(string title, string msg, string buttonText = null)
        {
            try
            {
                using (var builder = new Android.App.AlertDialog.Builder(MainActivity.AppMainContext))
                {
                    builder.SetTitle(title)
                           .SetMessage(msg)
                           .SetPositiveButton(buttonText, (s2, e2) => { })
                           .Show();
                }
            }
            catch (Exception)
            {
                // ignored
            }
        }
    }
}
