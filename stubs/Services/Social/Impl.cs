// Stand-in for Unity's plain social data classes (UnityEngine.SocialPlatforms.Impl): a user
// profile, the local user (who signs in when asked) and a score. Plain: values only.
using System;

namespace UnityEngine.SocialPlatforms.Impl
{
    public class UserProfile : IUserProfile
    {
        public UserProfile(string id, string userName)
        {
            this.id = id;
            this.userName = userName;
        }

        public string id { get; }
        public string userName { get; }
    }

    public class LocalUser : UserProfile, ILocalUser
    {
        public LocalUser(string id, string userName) : base(id, userName)
        {
        }

        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Debug.Log("PlayGames: " + userName + " signed in");
            callback(true);
        }
    }

    public class Score : IScore
    {
        public Score(long value, string userID, int rank)
        {
            this.value = value;
            this.userID = userID;
            this.rank = rank;
        }

        public long value { get; }
        public int rank { get; }
        public string userID { get; }
    }
}
