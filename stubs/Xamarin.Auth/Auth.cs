// Stand-in for Xamarin.Auth (Android): the OAuth2 sign-in the Facebook login page starts, and the
// signed request that reads the user's profile. A sign-in service: it prints what it was asked and
// answers as the phone's signed-in user would (Phone.FacebookAccessToken, Phone.FacebookProfile);
// with no token the user backs out of the sign-in.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using StandIn;

namespace Xamarin.Auth
{
    /// <summary>Signs the user in with OAuth2 through a web page.</summary>
    public class OAuth2Authenticator
    {
        static readonly Dictionary<string, OAuth2Authenticator> waiting = new Dictionary<string, OAuth2Authenticator>();
        readonly string clientId, scope;
        readonly Uri authorizeUrl;

        public OAuth2Authenticator(string clientId, string scope, Uri authorizeUrl, Uri redirectUrl)
        {
            this.clientId = clientId;
            this.scope = scope;
            this.authorizeUrl = authorizeUrl;
        }

        public event EventHandler<AuthenticatorCompletedEventArgs> Completed;

        /// <summary>The intent of the sign-in page's activity.</summary>
        public Intent GetUI(Context context)
        {
            var key = Guid.NewGuid().ToString();
            waiting[key] = this;
            return new Intent(context, typeof(WebAuthenticatorActivity)).PutExtra("StateKey", key);
        }

        public void OnSucceeded(Account account) => Completed?.Invoke(this, new AuthenticatorCompletedEventArgs(account));

        public void OnCancelled() => Completed?.Invoke(this, new AuthenticatorCompletedEventArgs(null));

        /// <summary>The sign-in page: the user signs in (or backs out), then it closes.</summary>
        public class WebAuthenticatorActivity : Activity
        {
            protected override void OnCreate(Bundle savedInstanceState)
            {
                var auth = waiting[Intent.GetStringExtra("StateKey")];
                Phone.Print($"sign-in page: {auth.authorizeUrl} (client {auth.clientId}, scope {auth.scope})");
                Finish();
                if (Phone.FacebookAccessToken == null)
                {
                    Phone.Print("sign-in: the user backs out");
                    auth.OnCancelled();
                }
                else
                {
                    Phone.Print("sign-in: the user signs in");
                    auth.OnSucceeded(new Account(null, new Dictionary<string, string>
                    {
                        ["access_token"] = Phone.FacebookAccessToken,
                        ["expires_in"] = Phone.FacebookExpiresIn,
                    }));
                }
            }
        }
    }

    /// <summary>How a sign-in ended: with an account, or none.</summary>
    public class AuthenticatorCompletedEventArgs : EventArgs
    {
        public AuthenticatorCompletedEventArgs(Account account)
        {
            Account = account;
        }

        public bool IsAuthenticated => Account != null;

        public Account Account { get; }
    }

    /// <summary>A signed-in account: its user name and its tokens.</summary>
    public class Account
    {
        public Account(string username, IDictionary<string, string> properties)
        {
            Username = username;
            Properties = new Dictionary<string, string>(properties);
        }

        public string Username { get; }

        public Dictionary<string, string> Properties { get; }
    }

    /// <summary>A request signed with an account's token; the social service answers it.</summary>
    public class OAuth2Request
    {
        readonly string method;
        readonly Uri url;

        public OAuth2Request(string method, Uri url, IDictionary<string, string> parameters, Account account)
        {
            this.method = method;
            this.url = url;
        }

        public Task<Response> GetResponseAsync()
        {
            Phone.Print($"social service asked: {method} {url}");
            return Task.FromResult(new Response(Phone.FacebookProfile));
        }
    }

    /// <summary>The social service's answer.</summary>
    public class Response
    {
        readonly string text;

        internal Response(string text)
        {
            this.text = text;
        }

        public string GetResponseText() => text;
    }
}
