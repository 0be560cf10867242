/// <summary>
/// The game server session: whether the login succeeded, and the sync of the user's stage
/// results from the login answer ("stage_packet": [{"stage": n, "star": 0-3, "score": seconds}])
/// into the local progress, keeping the better of the two.
/// </summary>
public class ServerConnector
{
    private static ServerConnector instance;

    public static ServerConnector Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ServerConnector();
            }
            return instance;
        }
    }

    public bool isLoggedIn = false;

    /// <summary>
    /// More stars and a shorter time win; the last cleared stage rises to the highest stage the
    /// server has with a star.
    /// </summary>
    public void DoSyncUserScore(JSONObject loginResponse)
    {
        if (!loginResponse.HasField("stage_packet") || !loginResponse["stage_packet"].IsArray)
        {
            return;
        }

        DataController data = DataController.Instance;
        JSONObject stagePacket = loginResponse["stage_packet"];
        int lastCleared = data.GetLastClearedStage();
        for (int i = 0; i < stagePacket.Count; i++)
        {
            JSONObject entry = stagePacket[i];
            int stage = (int)entry["stage"].n;
            if (stage < 1 || stage > Define.STAGE_MAX)
            {
                continue;
            }

            int star = entry.HasField("star") ? (int)entry["star"].n : 0;
            if (star > data.GetStageStar(stage))
            {
                data.UpdateStageStar(stage, star);
            }

            float score = entry.HasField("score") ? entry["score"].n : -1f;
            float localScore = data.GetStageScore(stage);
            if (score > 0 && (localScore < 0 || score < localScore))
            {
                data.UpdateStageScore(stage, score);
            }

            if (star > 0 && stage > lastCleared)
            {
                lastCleared = stage;
            }
        }

        if (lastCleared > data.GetLastClearedStage())
        {
            data.SetLastClearedStage(lastCleared);
        }
    }
}
