/// <summary>
/// A Facebook friend: id, name and picture, whether it can be invited, asked for or sent hints,
/// and the last stage it cleared in the game (0 while unknown).
/// </summary>
public class Friend
{
    public string fbId;
    public int lastStage;
    public bool isInvitable;
    public string pictureUrl;
    public string name;
    public bool isAskable = true;
    public bool isSendable = true;

    public Friend(string fbId, int lastStage, bool isInvitable, string pictureUrl, string name)
    {
        this.fbId = fbId;
        this.lastStage = lastStage;
        this.isInvitable = isInvitable;
        this.pictureUrl = pictureUrl;
        this.name = name;
    }
}
