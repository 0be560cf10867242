/// <summary>
/// One mailbox entry from the server's "inbox_packet": a friend asking for hints, a friend's hint
/// gift, a gift from the game, or another kind that gets no element. Keys: "inbox_id" (int),
/// "type" (int: 0 AskLife, 1 SendLife, 2 GmGift, other values Other), "fb_id", "name",
/// "fb_picture", "value" (int, hints given), "title".
/// </summary>
public class Inbox
{
    public enum Type
    {
        AskLife,
        SendLife,
        GmGift,
        Other,
    }

    public int inboxId;
    public Type type;
    public string fbId = string.Empty;
    public string name = string.Empty;
    public string fbPicture = string.Empty;
    public int value;
    public string title = string.Empty;

    public Inbox(JSONObject entry)
    {
        if (entry.HasField("inbox_id"))
        {
            inboxId = (int)entry["inbox_id"].n;
        }

        type = Type.Other;
        if (entry.HasField("type"))
        {
            int typeValue = (int)entry["type"].n;
            if (typeValue >= 0 && typeValue <= (int)Type.GmGift)
            {
                type = (Type)typeValue;
            }
        }

        if (entry.HasField("fb_id"))
        {
            fbId = entry["fb_id"].str;
        }
        if (entry.HasField("name"))
        {
            name = entry["name"].str;
        }
        if (entry.HasField("fb_picture"))
        {
            fbPicture = entry["fb_picture"].str;
        }
        if (entry.HasField("value"))
        {
            value = (int)entry["value"].n;
        }
        if (entry.HasField("title"))
        {
            title = entry["title"].str;
        }
    }
}
