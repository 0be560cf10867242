/*
 * Holds the fixed values the rest of the game reads: sizes, store and service ids, and links.
 * Apart from the server address and the two flags at the end, all of it is compile-time constants.
 */
using System;

/// <summary>
/// Game constants: the server address, stage counts, store product ids, leaderboard and
/// achievement ids, ad unit ids, links, and two flags kept for the whole run.
/// </summary>
public class Define
{
    /// <summary>
    /// This is read once, when Define is first touched; if GAME_SERVER_URL is unset, the loopback
    /// default is used.
    /// </summary>
    public static readonly string ServerUrl = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:5080";

    /// <summary>
    /// CleanStageDatas resets stars and times for stages 1 to STAGE_MAX; 90 stages at 30 per theme
    /// give 3 themes, one per AchievementTheme id.
    /// </summary>
    public const int STAGE_MAX = 90;
    public const int STAGE_PER_THEME = 30;
    public const int LINK_SOUND_MAX = 35;

    public static readonly string[] AchievementTheme = new string[]
    {
        "achievement_theme_1",
        "achievement_theme_2",
        "achievement_theme_3",
    };

    public const string scoreBoardId = "leaderboard_stage";
    public const string blackScoreBoardId = "leaderboard_blackhole";
    public const string kBLACK_TOP_SCORE = "black_top_score";

    public const string IAP_NO_ADS = "no_ads";
    public const string IAP_HINT_5 = "hint_5";
    public const string IAP_HINT_20 = "hint_20";
    public const string IAP_HINT_70 = "hint_70";

    public const string AdMobBannerKey = "banner-unit-id";
    public const string AdMobBannerKeyQuit = "banner-quit-unit-id";

    public const string ReviewUrl = "https://example.com/review";
    public const string BingoUrl = "https://example.com/bingo";
    public const string HexaUrl = "https://example.com/hexa";
    public const string ArtistUrl = "https://example.com/artist";

    public const string OneSignalID = "onesignal-app-id";
    public const string GoogleProjID = "google-project-id";

    /// <summary>
    /// These flags are not saved to prefs, so they go back to these values on every launch.
    /// </summary>
    public static bool isFirstStageScene = true;
    public static bool didShowInvite = false;
}
