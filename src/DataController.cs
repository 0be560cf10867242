using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's progress and hints in prefs, and the stages read from the stage file
/// (Resources/Stages.txt: one stage a line, "boardSize;line;line;...", each line its row-major cell
/// indices separated by commas). Prefs: "last_cleared_stage", "stage_star_{n}" (0-3),
/// "stage_score_{n}" (best time in hundredths of a second, -1 while none), "hint", "is_no_ads".
/// </summary>
public class DataController
{
    public static DataController Instance { get; } = new DataController();

    private List<StageData> stages;

    /// <summary>
    /// 0 while nothing is cleared.
    /// </summary>
    public int GetLastClearedStage()
    {
        return PlayerPrefs.GetInt("last_cleared_stage", 0);
    }

    public void SetLastClearedStage(int stage)
    {
        PlayerPrefs.SetInt("last_cleared_stage", stage);
        PlayerPrefs.Save();
    }

    public int GetStageStar(int stage)
    {
        return PlayerPrefs.GetInt("stage_star_" + stage, 0);
    }

    public void UpdateStageStar(int stage, int stars)
    {
        PlayerPrefs.SetInt("stage_star_" + stage, stars);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The best time in seconds; negative while none is kept.
    /// </summary>
    public float GetStageScore(int stage)
    {
        int hundredths = PlayerPrefs.GetInt("stage_score_" + stage, -1);
        if (hundredths < 0)
        {
            return -1f;
        }
        return hundredths / 100f;
    }

    public void UpdateStageScore(int stage, float seconds)
    {
        PlayerPrefs.SetInt("stage_score_" + stage, (int)Math.Round(seconds * 100f));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The stage of that number (1-based); past the last one, the last.
    /// </summary>
    public StageData LoadNormalStage(int stage)
    {
        List<StageData> all = GetStages();
        return all[Math.Min(stage, all.Count) - 1];
    }

    /// <summary>
    /// A random stage whose board grows with the score: 5x5 below 100, one size more each 100
    /// points, 9x9 at most. Stages 1 and 2 (the tutorials) are left out.
    /// </summary>
    public StageData LoadBlackStage(int score)
    {
        int boardSize = Math.Min(5 + score / 100, 9);
        List<StageData> candidates = new List<StageData>();
        foreach (StageData data in GetStages())
        {
            if (data.boardSize == boardSize && data.stage > 2)
            {
                candidates.Add(data);
            }
        }
        return candidates[UnityEngine.Random.Range(0, candidates.Count)];
    }

    /// <summary>
    /// Adds delta to the hints (GameData.HintCount) and returns the new count.
    /// </summary>
    public int UpdateHintCount(int delta)
    {
        return DGSingleton<GameData>.Instance.HintCount += delta;
    }

    public int GetHintCount()
    {
        return DGSingleton<GameData>.Instance.HintCount;
    }

    /// <summary>
    /// Turns ad-free on for good; Static.Instance.isNoAds reads the same key.
    /// </summary>
    public void SetNoAds()
    {
        PlayerPrefs.SetInt("is_no_ads", 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Forgets the local progress: last cleared stage, stars and times.
    /// </summary>
    public void CleanStageDatas()
    {
        PlayerPrefs.SetInt("last_cleared_stage", 0);
        for (int stage = 1; stage <= Define.STAGE_MAX; stage++)
        {
            PlayerPrefs.SetInt("stage_star_" + stage, 0);
            PlayerPrefs.SetInt("stage_score_" + stage, -1);
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The stage file, read and parsed once.
    /// </summary>
    private List<StageData> GetStages()
    {
        if (stages == null)
        {
            stages = new List<StageData>();
            string text = Resources.Load<TextAsset>("Stages").text;
            foreach (string row in text.Split('\n'))
            {
                string trimmed = row.Trim();
                if (trimmed.Length == 0)
                {
                    continue;
                }
                string[] parts = trimmed.Split(';');
                StageData data = new StageData();
                data.stage = stages.Count + 1;
                data.boardSize = int.Parse(parts[0]);
                for (int i = 1; i < parts.Length; i++)
                {
                    List<int> line = new List<int>();
                    foreach (string cell in parts[i].Split(','))
                    {
                        line.Add(int.Parse(cell));
                    }
                    data.lines.Add(line);
                }
                stages.Add(data);
            }
        }
        return stages;
    }
}
