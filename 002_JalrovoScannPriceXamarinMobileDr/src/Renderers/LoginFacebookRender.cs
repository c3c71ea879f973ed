/*
 * Renders the Facebook login page by starting an OAuth2 flow from the constructor and handling its
 * completion. On success, it reads the token and its lifetime and fetches the profile fields from
 * the Graph API. It then either fills in the first stored user that has no token yet or builds a
 * new user, and saves it through the create-user view model before hiding the login view. When
 * sign-in is not completed, the page type recorded under CurrentPage decides between hiding the
 * login view and showing the main page.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json.Linq;
using System.Globalization;
using Newtonsoft.Json;
using Jalrovo.ScannPriceXamarin.Model;
using Xamarin.Auth;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Jalrovo.ScannPriceXamarin.Mobile;
using Jalrovo.ScannPriceXamarin.Mobile.View;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using Jalrovo.ScannPriceXamarin.Mobile.Droid.Renderers;
using Android.Telephony;
using Android.Database;
using Android.Provider;

[assembly: ExportRenderer(typeof(LoginFacebook), typeof(LoginFacebookRender))]
namespace Jalrovo.ScannPriceXamarin.Mobile.Droid.Renderers
{
    public class LoginFacebookRender : PageRenderer
    {
        public LoginFacebookRender()
        {
            // If the context is not an activity, the flow is never started, though the handler is
            // still attached.
            var activity = this.Context as Activity;
            var auth = new OAuth2Authenticator(
                clientId: "YOUR_FACEBOOK_APP_ID",
                scope: "user_birthday+email",
                authorizeUrl: new Uri("https://m.facebook.com/dialog/oauth/"),
                redirectUrl: new Uri("http://www.facebook.com/connect/login_success.html"));

            // Attached before the login UI starts, so completion of the flow always reaches this
            // handler.
            auth.Completed += async (sender, eventArgs) =>
            {
                var createUserModel = new CreateUserViewModel();
                createUserModel.AcceptsToReceiveNotifications = true;
                if (eventArgs.IsAuthenticated)
                {
                    try
                    {
                        string access_token = eventArgs.Account.Properties["access_token"].ToString();
                        // expires_in is a count of seconds, so 3600 gives an expiry one hour after
                        // the current local time.
                        double time = Convert.ToDouble(eventArgs.Account.Properties["expires_in"]);
                        DateTime date_now = DateTime.Now;
                        DateTime expiryDate = date_now + TimeSpan.FromSeconds(time);

                        var request = new OAuth2Request("GET", new Uri("https://graph.facebook.com/me?fields=birthday,email,first_name,last_name,gender,link"), null, eventArgs.Account);
                        var response = await request.GetResponseAsync();
                        JObject me = JObject.Parse(response.GetResponseText());
                        // ToString on a JToken string value can include surrounding quotes, so
                        // they are stripped from every field read here. The e-mail, gender,
                        // birthday and link come only with their permissions; a missing one is null.
                        string id = me["id"].ToString().Replace("\"", "");
                        string email = me["email"]?.ToString().Replace("\"", "");
                        string firstName = me["first_name"].ToString().Replace("\"", "");
                        string lastName = me["last_name"].ToString().Replace("\"", "");
                        string name = firstName + " " + lastName;
                        string gender = me["gender"]?.ToString().Replace("\"", "");
                        string birthday = me["birthday"]?.ToString().Replace("\"", "");
                        string link = me["link"]?.ToString().Replace("\"", "");
                        DateTime birthdayValue;
                        // Parsed with US rules, so "01/02/1990" becomes 2 January 1990; when there
                        // is no birthday, 1 January 2000 is used.
                        if (!string.IsNullOrEmpty(birthday))
                            birthdayValue = Convert.ToDateTime(birthday, new CultureInfo("en-US"));
                        else
                            birthdayValue = new DateTime(2000, 1, 1, 0, 0, 0);

                        User userTemp;
                        // A first user without a token is updated in place and keeps its name,
                        // e-mail, phone and birth date. Otherwise, including when the first user
                        // already has a token, a new User is built from the profile.
                        if (App.DatabaseUser.GetItems().Any() && App.DatabaseUser.GetItems()?.FirstOrDefault()?.AccessToken == null)
                        {
                            userTemp = App.DatabaseUser.GetItems().First();
                            userTemp.AccessToken = access_token;
                            userTemp.ExpiryTokenDate = expiryDate;
                            // Only the upper-cased first letter is stored, so "male" becomes "M";
                            // a missing gender stores null.
                            userTemp.Sex = !string.IsNullOrEmpty(gender) ? gender.ToUpper()[0].ToString() : null;
                            userTemp.FacebookProfile = link;
                        }
                        else
                        {
                            // Convert.ToInt64 throws on an id that is not numeric, and the outer
                            // catch then shows the error toast.
                            userTemp = new User
                            {
                                Name = name,
                                Email = email,
                                Sex = !string.IsNullOrEmpty(gender) ? gender.ToUpper()[0].ToString() : null,
                                CellPhone = GetPhoneNumber(),
                                BirthDate = birthdayValue,
                                FacebookID = Convert.ToInt64(id),
                                FacebookProfile = link,
                                AccessToken = access_token,
                                ExpiryTokenDate = expiryDate,
                            };
                        }

                        // An exception from Save is caught here, so it skips HideLoginView and no
                        // toast is shown.
                        try
                        {
                            createUserModel.IsProcessingRegister = false;
                            createUserModel.Save(userTemp);
                            App.HideLoginView.Invoke();
                        }
                        catch (Exception e)
                        {
                        }
                    }
                    catch (Exception ex)
                    {
                        // The profile could not be read or saved: the user is told, and the login
                        // view is hidden as when sign-in is not completed.
                        App.ShowToast(Plugin.Toasts.ToastNotificationType.Error, ":(", AppResources.an_error_has_occurred_trylater);
                        App.HideLoginView.Invoke();
                    }
                }
                else
                {
                    // CurrentPage holds a Type. A recorded Recipe page only hides the login view,
                    // any other recorded page shows the main page, and with no record the login
                    // view is hidden.
                    if (App.Current.Properties.Keys.Contains("CurrentPage"))
                    {
                        var type = (Type)App.Current.Properties["CurrentPage"];

                        if (type == typeof(Recipe))
                        {
                            App.HideLoginView.Invoke();
                        }
                        else
                        {
                            ((App)App.Current).ShowMainPage();
                        }
                    }
                    else
                    {
                        App.HideLoginView.Invoke();
                    }
                }
            };
            if (activity != null)
                activity.StartActivity(auth.GetUI(activity));
        }

        private string GetPhoneNumber()
        {
            TelephonyManager tm = (TelephonyManager)Forms.Context.GetSystemService(Context.TelephonyService);
            return tm.Line1Number;
        }
    }
}
