// Stand-in for the Facebook SDK entry point (Facebook.Unity.FB): init succeeds; login signs the
// one local account in; Graph calls "me/friends" and "me/invitable_friends" answer from the local
// friend list in Graph JSON; app requests answer sent. Plain: logs each call, answers at once.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        private static int requestCount;

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            Debug.Log("Facebook: initialized");
            onInitComplete?.Invoke();
        }

        public static void ActivateApp()
        {
            Debug.Log("Facebook: app activated");
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            AccessToken.CurrentAccessToken = new AccessToken(FacebookSeed.Account[0], "local-token-" + FacebookSeed.Account[0]);
            Debug.Log("Facebook: logged in as " + FacebookSeed.Account[1] + " (" + FacebookSeed.Account[0] + ")");
            LocalResult result = new LocalResult();
            result.AccessToken = AccessToken.CurrentAccessToken;
            result.RawResult = JsonSerializer.Serialize(new { user_id = FacebookSeed.Account[0], access_token = AccessToken.CurrentAccessToken.TokenString });
            callback?.Invoke(result);
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            Debug.Log("Facebook: logged out");
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            string path = query.Split('?')[0].Trim('/');
            Debug.Log("Facebook: API " + method + " " + path);
            LocalResult result = new LocalResult();
            if (!IsLoggedIn)
            {
                result.Error = "not logged in";
                result.RawResult = JsonSerializer.Serialize(new { error = new { message = result.Error } });
            }
            else if (path == "me/friends")
            {
                result.RawResult = FriendList(FacebookSeed.Friends);
            }
            else if (path == "me/invitable_friends")
            {
                result.RawResult = FriendList(FacebookSeed.InvitableFriends);
            }
            else
            {
                result.Error = "unknown path " + path;
                result.RawResult = JsonSerializer.Serialize(new { error = new { message = result.Error } });
            }
            callback?.Invoke(result);
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            string[] recipients = to == null ? new string[0] : to.ToArray();
            requestCount++;
            string requestId = "req" + requestCount;
            Debug.Log("Facebook: app request " + requestId + " \"" + message + "\" to " + string.Join(",", recipients));
            LocalResult result = new LocalResult();
            result.RawResult = JsonSerializer.Serialize(new { request = requestId, to = recipients });
            callback?.Invoke(result);
        }

        /// <summary>
        /// Graph JSON of a friend list: data[] of id, name, picture.data (url, is_silhouette).
        /// There are no real pictures, so each is a silhouette with a placeholder url.
        /// </summary>
        private static string FriendList(string[][] friends)
        {
            var data = friends.Select(f => new
            {
                id = f[0],
                name = f[1],
                picture = new { data = new { is_silhouette = true, url = "pic://" + f[0] } }
            });
            return JsonSerializer.Serialize(new { data = data });
        }
    }
}
