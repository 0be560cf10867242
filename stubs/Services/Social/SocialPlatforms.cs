// Stand-in for Unity's social platform interfaces (UnityEngine.SocialPlatforms): the shapes its
// users and its scores take. Plain: interfaces only.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
        long value { get; }
        int rank { get; }
        string userID { get; }
    }
}
