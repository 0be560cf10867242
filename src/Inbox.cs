/// <summary>
/// One mailbox entry from the server's "inbox_packet": a friend asking for hints, a friend's hint
/// gift or a gift from the game. Keys: "inbox_id" (int), "type" (int: 0 AskLife, 1 SendLife,
/// 2 GmGift), "fb_id", "name", "fb_picture", "value" (int, hints given), "title".
/// </summary>
public class Inbox
{
    public enum Type
    {
        AskLife,
        SendLife,
        GmGift
    }

    public int inboxId;
    public Type type;
    public string fbId;
    public string name;
    public string fbPicture;
    public int value;
    public string title;

    public Inbox(JSONObject entry)
    {
        inboxId = (int)entry["inbox_id"].n;
        type = (Type)(int)entry["type"].n;
        fbId = entry["fb_id"].str;
        name = entry["name"].str;
        fbPicture = entry["fb_picture"].str;
        value = (int)entry["value"].n;
        title = entry["title"].str;
    }
}
