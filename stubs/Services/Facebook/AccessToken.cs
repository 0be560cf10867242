// Stand-in for the Facebook SDK's access token (Facebook.Unity): the signed-in account's id and a
// made-up token string; null while logged out.
namespace Facebook.Unity
{
    public class AccessToken
    {
        internal AccessToken(string userId, string tokenString)
        {
            UserId = userId;
            TokenString = tokenString;
        }

        public static AccessToken CurrentAccessToken { get; internal set; }

        public string UserId { get; }
        public string TokenString { get; }
    }
}
