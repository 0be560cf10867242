/// <summary>
/// The game server session: whether the login succeeded, and the sync of the user's stage
/// results from the login answer ("stage_packet": [{"stage": n, "star": 0-3, "score": seconds}])
/// into the local progress, keeping the better of the two.
/// </summary>
public class ServerConnector
{
    public static ServerConnector Instance { get; } = new ServerConnector();

    public bool isLoggedIn = false;

    /// <summary>
    /// More stars and a shorter time win; the last cleared stage rises to the highest stage the
    /// server has with a star.
    /// </summary>
    public void DoSyncUserScore(JSONObject loginResponse)
    {
        DataController data = DataController.Instance;
        JSONObject stagePacket = loginResponse["stage_packet"];
        int lastCleared = data.GetLastClearedStage();
        for (int i = 0; i < stagePacket.Count; i++)
        {
            JSONObject entry = stagePacket[i];
            int stage = (int)entry["stage"].n;
            int star = (int)entry["star"].n;
            if (star > data.GetStageStar(stage))
            {
                data.UpdateStageStar(stage, star);
            }

            float score = entry["score"].n;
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
