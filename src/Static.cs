using System.Collections.Generic;

/// <summary>
/// State shared across scenes: the sound, music and ad-free flags, the active scene scripts, the
/// stage being played, the logged-in user, the Facebook friends and the inbox count. A plain
/// object, so it lives as long as the program and survives scene loads.
/// </summary>
public class Static
{
    private static System.Random random = new System.Random();

    public static Static Instance { get; } = new Static();

    public bool soundEffect = true;
    public bool backgroundMusic = true;

    public StageScene stageScene;
    public GameController gameScene;
    public BlackholeScene blackScene;

    public StageData stageData;
    public User UserData;
    public List<Friend> friends = new List<Friend>();
    public int inboxCount = 0;
    public int playCount = 0;
    public bool didWatchMoveoutAds = false;

    /// <summary>
    /// GameData.IsAdsFree, which DataController.SetNoAds turns on too.
    /// </summary>
    public bool isNoAds
    {
        get
        {
            return DGSingleton<GameData>.Instance.IsAdsFree;
        }
    }

    /// <summary>
    /// Loads the sound and music flags from their prefs (GameData's).
    /// </summary>
    public void Init()
    {
        soundEffect = DGSingleton<GameData>.Instance.IsSoundFxOn;
        backgroundMusic = DGSingleton<GameData>.Instance.IsBgmOn;
    }

    /// <summary>
    /// Shuffles the given list in place and returns it.
    /// </summary>
    public static List<T> ShuffleList<T>(List<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = random.Next(i + 1);
            T tmp = list[i];
            list[i] = list[j];
            list[j] = tmp;
        }
        return list;
    }
}
