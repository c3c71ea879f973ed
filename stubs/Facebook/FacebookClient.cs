// Stand-in for the Facebook C# SDK (namespace Facebook): the Graph API client. A social service:
// it prints what it was asked to post and answers as Facebook does for a signed-in user (the new
// post's id); without an access token the post fails.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using StandIn;

namespace Facebook
{
    /// <summary>Calls the Graph API as the user whose token it has.</summary>
    public class FacebookClient
    {
        static int posts;
        readonly string accessToken;

        public FacebookClient(string accessToken)
        {
            this.accessToken = accessToken;
        }

        /// <summary>Posts to a Graph path; the result holds the new object's "id".</summary>
        public Task<object> PostTaskAsync(string path, object parameters)
        {
            var fields = parameters as IDictionary<string, object> ?? new Dictionary<string, object>();
            Phone.Print($"facebook post {path}: " + string.Join(", ", fields.Select(f => $"{f.Key}={f.Value}")));
            if (string.IsNullOrEmpty(accessToken))
            {
                return Task.FromException<object>(new InvalidOperationException("An active access token must be used"));
            }
            return Task.FromResult<object>(new Dictionary<string, object> { ["id"] = $"post_{Interlocked.Increment(ref posts)}" });
        }
    }
}
