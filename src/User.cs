using System;

/// <summary>
/// The user the game server answers on login ("user_packet"), filled by JsonUtility.
/// isNoAds is 1 when the account is ad-free.
/// </summary>
[Serializable]
public class User
{
    public int userId;
    public string supportId;
    public int isNoAds;
    public string fb_name;
    public string fbPicture;
}
