// Stand-in for Unity's plain social data classes (UnityEngine.SocialPlatforms.Impl): a user
// profile, the local user and a score. Plain: values only; signing in answers as the platform says.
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
        private readonly string service;
        private readonly bool canSignIn;

        /// <summary>canSignIn: whether Authenticate signs this user in.</summary>
        public LocalUser(string service, string id, string userName, bool canSignIn) : base(id, userName)
        {
            this.service = service;
            this.canSignIn = canSignIn;
        }

        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = canSignIn;
            Debug.Log(service + ": sign-in of " + userName + (authenticated ? " succeeded" : " not possible"));
            callback?.Invoke(authenticated);
        }
    }

    public class Score : IScore
    {
        public Score(string leaderboardID, long value, string userID, DateTime date, int rank)
        {
            this.leaderboardID = leaderboardID;
            this.value = value;
            this.userID = userID;
            this.date = date;
            this.rank = rank;
        }

        public long value { get; }
        public int rank { get; }
        public string userID { get; }
        public string leaderboardID { get; }
        public string formattedValue => value.ToString();
        public DateTime date { get; }
    }
}
