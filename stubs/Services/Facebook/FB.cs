// Stand-in for the Facebook SDK entry point (Facebook.Unity.FB): init succeeds; login signs the
// one local account in; Graph calls "me/friends" and "me/invitable_friends" answer from the local
// friend lists in Graph JSON; app requests answer sent. Plain: logs each call, answers at once.
// The game server stand-in uses the same ids (account fb1000, playing friend fb1001).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        private static readonly string[][] Friends =
        {
            new[] { "fb1001", "Amy Friend" },
            new[] { "fb1002", "Ben Friend" },
            new[] { "fb1003", "Cat Friend" }
        };

        private static readonly string[][] InvitableFriends =
        {
            new[] { "fb2001", "Dan Friend" },
            new[] { "fb2002", "Eve Friend" },
            new[] { "fb2003", "Fay Friend" }
        };

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        public static void Init(Action onInitComplete)
        {
            IsInitialized = true;
            Debug.Log("Facebook: initialized");
            onInitComplete();
        }

        public static void ActivateApp()
        {
            Debug.Log("Facebook: app activated");
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            AccessToken.CurrentAccessToken = new AccessToken("fb1000", "local-token-fb1000");
            Debug.Log("Facebook: logged in as Local Player (fb1000)");
            callback(new LocalResult());
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            Debug.Log("Facebook: logged out");
        }

        /// <summary>
        /// Graph JSON of a friend list: data[] of id, name, picture.data (url, is_silhouette).
        /// Each friend has a profile photo (not a silhouette) at a placeholder url.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData = null)
        {
            string path = query.Split('?')[0].Trim('/');
            Debug.Log("Facebook: API " + method + " " + path);
            var data = (path == "me/friends" ? Friends : InvitableFriends).Select(f => new
            {
                id = f[0],
                name = f[1],
                picture = new { data = new { is_silhouette = false, url = "pic://" + f[0] } }
            });
            callback(new LocalResult { RawResult = JsonSerializer.Serialize(new { data = data }) });
        }

        public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds, int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
        {
            Debug.Log("Facebook: app request \"" + message + "\" to " + string.Join(",", to));
            callback(new LocalResult());
        }
    }
}
