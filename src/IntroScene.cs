/*
 * Runs the intro screen. Start migrates saved preferences, sets up analytics, ads, sound and push,
 * and authenticates with the social platform, while the CheckFBInit coroutine polls until Facebook
 * and that authentication are ready. A user already logged in to Facebook goes straight to
 * LoadFBFriends; other users see the play and login buttons. Friends come from a one-day
 * PlayerPrefs cache or the Graph API and are parsed into Static.Instance.friends. LoginServer then
 * posts device, account and friend data, and whatever the server answers, OnLoginSuccess loads the
 * Stage scene asynchronously while driving the progress bar.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using Facebook.Unity;
using System;
using System.Collections;
using System.Collections.Generic;

public class IntroScene : MonoBehaviour
{
    /// <summary>
    /// 音効プール
    /// </summary>
    public GameObject pfSoundPool;

    /// <summary>
    /// 開始ボタン
    /// </summary>
    public Button playButton;

    /// <summary>
    /// Facebookログインボタン
    /// </summary>
    public Button loginButton;

    /// <summary>
    /// ローディングバー背景
    /// </summary>
    public GameObject progressBg;

    /// <summary>
    /// ローディングバー
    /// </summary>
    public Image progressBar;

    /// <summary>
    /// 更新ポップアップ
    /// </summary>
    public CommonPopup updatePopup;

    /// <summary>
    /// UIパネル
    /// </summary>
    public RectTransform uiPanel;

    /// <summary>
    /// 終了ポップアップ
    /// </summary>
    private QuitGamePopup quitPopup;
    public GameObject pfQuitGamePopup;

    /// <summary>
    /// FB Wait
    /// </summary>
    private int fbWait;

    /// <summary>
    /// GameCenter初期化済み判定
    /// </summary>
    private bool gameCenterInit;

    /// <summary>
    /// バージョンチェック済み判定
    /// </summary>
    private bool versionCheck;

    // ------------------------------------
    // 初期化
    // ------------------------------------
    void Start()
    {
        // A missing global_build key marks a first run under this scheme, so every stored
        // preference is wiped once and the marker is written so later launches skip this.
        if (!PlayerPrefs.HasKey("global_build"))
        {
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetInt("global_build", 1);
        }

        // One-time migration: the heart timers are reset to "0" and the free unlimited-heart flag
        // is cleared, then fix_heart_time is set so this runs only once per install.
        if (!PlayerPrefs.HasKey("fix_heart_time"))
        {
            PlayerPrefs.SetString("HeartTime", "0");
            PlayerPrefs.SetString("unlimited_heart_time", "0");
            PlayerPrefs.SetInt("is_gave_free_unlimited_heart", 0);
            PlayerPrefs.SetInt("fix_heart_time", 1);
        }

        // Static.Instance is initialized first because the no-ads check, the music setting and the
        // later friend and user data all read from it.
        Static.Instance.Init();
        GoogleAnalyticsV4.getInstance().bundleIdentifier = Application.bundleIdentifier;
        GoogleAnalyticsV4.getInstance().LogScreen("IntroScene");

        // Ad SDKs are set up only for users without the no-ads purchase, and the banner is hidden
        // at once so it does not show on the intro screen.
        if (!Static.Instance.isNoAds)
        {
            InterstitialAds.Instance.Init();
            InterstitialAdsAlways.Instance.Init();
            AdmobBanner.Instance.Init();
            AdmobBanner.Instance.Hide();
            AdmobBannerQuit.Instance.Init();
        }

        // The coroutine's first yield defers its check by a frame, so versionCheck, which
        // CheckUpdate sets later in Start, is already true when it is read.
        StartCoroutine(CheckFBInit());

        // サウンドプール初期化
        if (!SoundPool.IsInit())
        {
            // The pool prefab is instantiated only when no SoundPool exists yet, so returning to
            // this scene does not create a second pool or restart the music.
            Instantiate(pfSoundPool);
            if (Static.Instance.backgroundMusic)
            {
                SoundPool.Instance.backgroundMusic.Play();
            }
        }

        CheckUpdate();

        // The bar fills over one second while authentication is pending; OnGameCenterAuthenticated
        // stops this tween and hides the bar background.
        progressBar.DOFillAmount(1.0f, 1.0f);
        // An already authenticated user or an offline Android device resolves at once, a failure
        // stored by an earlier launch skips the attempt, and only the last branch calls
        // Authenticate, whose callback arrives later.
        if (Social.localUser.authenticated)
        {
            Debug.LogError("Already authenticated");
            OnGameCenterAuthenticated(true);
        }
        else if (Application.internetReachability == NetworkReachability.NotReachable &&
                 Application.platform == RuntimePlatform.Android)
        {
            Debug.LogError("Internet not reachable android");
            OnGameCenterAuthenticated(false);
        }
        else if (PlayerPrefs.GetInt("GameCenterFail", 0) == 1)
        {
            OnGameCenterAuthenticated(false);
        }
        else
        {
            Debug.LogError("Do authenticate");
            Social.localUser.Authenticate(OnGameCenterAuthenticated);
        }

        // Push notifications start with in-focus display turned off and the automatic permission
        // prompt disabled through kOSSettingsAutoPrompt.
        OneSignal.UnityBuilder builder = OneSignal.StartInit(Define.OneSignalID, Define.GoogleProjID)
            .InFocusDisplaying(OneSignal.OSInFocusDisplayOption.None);
        var settings = new Dictionary<string, bool>();
        settings.Add("kOSSettingsAutoPrompt", false);
        builder.Settings(settings).EndInit();
    }

    /// <summary>
    /// Receives every authentication outcome; setting gameCenterInit is what lets CheckFBInit
    /// proceed once Facebook is initialized.
    /// </summary>
    public void OnGameCenterAuthenticated(bool success)
    {
        // 初期化済みフラグを立てる
        gameCenterInit = true;
        if (progressBar != null)
        {
            progressBar.DOKill();
            progressBg.SetActive(false);
        }

        if (success)
        {
            Debug.LogError("Authenticated, checking achievements");
            PlayerPrefs.SetInt("GameCenterFail", 0);
        }
        else
        {
            Debug.LogError("Failed to authenticate");
            // Storing 1 makes Start skip Authenticate on later launches unless the user is already
            // authenticated; only a successful callback resets it to 0.
            PlayerPrefs.SetInt("GameCenterFail", 1);
        }
    }

    /// <summary>
    /// Polls every half second by starting a fresh copy of itself after each wait. It stops once
    /// versionCheck is set and either both SDKs are ready or fbWait exceeds 8, which happens on the
    /// tenth check, after nine waits of 0.5 seconds.
    /// </summary>
    private IEnumerator CheckFBInit()
    {
        yield return 0;

        // 初期化完成した、もしくは時間がかかりすぎていて諦めた時
        if ((FB.IsInitialized && gameCenterInit) || fbWait > 8)
        {
            // バージョンチェックが未完成の場合は処理を継続する
            if (versionCheck)
            {
                Debug.LogError("FB Initialized");
                FB.ActivateApp();

                // FBログイン済みで無い場合はログインボタン表示
                if (!FB.IsLoggedIn)
                {
                    // Without a Facebook session, the player chooses between the play button and
                    // the Facebook login button.
                    playButton.gameObject.SetActive(true);
                    loginButton.gameObject.SetActive(true);
                }
                // FBログイン済みの場合はサーバへログイン処理
                else
                {
                    LoadFBFriends();
                }

                yield break;
            }
        }
        // While waiting, a restored Facebook session shows the bar at 10% before the automatic
        // login continues.
        if (FB.IsInitialized && FB.IsLoggedIn)
        {
            progressBg.SetActive(true);
            progressBar.fillAmount = 0.1f;
        }

        ++fbWait;
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(CheckFBInit());
    }

    // ------------------------------------
    // FB処理
    // ------------------------------------
    /// <summary>
    /// Facebookログイン
    /// </summary>
    public void LoginWithFacebook()
    {
        // Both buttons are disabled and the play button shrinks before the dialog opens; the
        // failure branch below undoes each of these steps.
        loginButton.enabled = false;
        playButton.enabled = false;
        loginButton.gameObject.SetActive(false);
        playButton.GetComponent<RectTransform>().DOScale(0.0f, 0.3f).SetEase(Ease.InBack);

        progressBg.SetActive(true);
        progressBar.fillAmount = 0.1f;

        var permissions = new List<string> { "public_profile,user_friends,email" };
        FB.LogInWithReadPermissions(permissions, result =>
        {
            // A cancelled dialog or a result without a session restores the buttons, and DOKill
            // stops the shrink tween before the play button scales back to 1.
            if (!result.Cancelled && FB.IsLoggedIn)
            {
                progressBg.SetActive(true);
                progressBar.fillAmount = 0.3f;
                LoadFBFriends();
            }
            else
            {
                Debug.Log("Facebook login failed");
                progressBg.SetActive(false);
                loginButton.gameObject.SetActive(true);
                playButton.GetComponent<RectTransform>().DOKill();
                playButton.GetComponent<RectTransform>().DOScale(1.0f, 0.3f).SetEase(Ease.OutBack);
                loginButton.enabled = true;
                playButton.enabled = true;
            }
        });
    }

    /// <summary>
    /// Facebook友達一覧をロード
    /// </summary>
    private void LoadFBFriends()
    {
        // 友達情報が取得できていない場合は取得する
        if (Static.Instance.friends.Count == 0)
        {
            // Friends are loaded only when the list is empty, because ParseGameFriends appends to
            // Static.Instance.friends rather than replacing it.
            bool isLoaded = false;

            // The cache is keyed by the Facebook user id, so another account on the same device
            // never reads these friends.
            if (PlayerPrefs.HasKey(string.Format("GameFriendsPacket_{0}", AccessToken.CurrentAccessToken.UserId)))
            {
                DateTime cacheDate = DateTime.UtcNow.AddYears(-1);
                // For a missing or unparsable timestamp, TryParse writes DateTime.MinValue, which
                // fails the one-day test below and forces a new request.
                DateTime.TryParse(
                    PlayerPrefs.GetString(string.Format("GameFriendsTimestamp_{0}", AccessToken.CurrentAccessToken.UserId)),
                    out cacheDate
                );

                // Cached data is used only when it was written within the last 24 hours; a
                // timestamp 30 hours old falls before UtcNow minus one day, so the friends are
                // fetched again.
                if (cacheDate > DateTime.UtcNow.AddDays(-1))
                {
                    isLoaded = true;
                    JSONObject json = new JSONObject(PlayerPrefs.GetString(string.Format("GameFriendsPacket_{0}", AccessToken.CurrentAccessToken.UserId)));
                    ParseGameFriends(json);
                    Debug.Log("local friends data loaded");
                }
            }

            if (!isLoaded)
            {
                // Requests up to 500 friends with id, name and square picture; ParseGameFriends
                // ends by calling LoginServer, so the server login follows on both paths.
                FB.API("/me/friends?fields=id,name,picture.type(square)&limit=500", HttpMethod.GET, result =>
                {
                    // Unity's overloaded null check: when the callback fires after this component
                    // is destroyed, the response is ignored.
                    if (this != null)
                    {
                        JSONObject json = new JSONObject(result.RawResult);
                        ParseGameFriends(json);
                        // Only a response without error is cached, so a failed load is fetched again.
                        if (string.IsNullOrEmpty(result.Error))
                        {
                            PlayerPrefs.SetString(string.Format("GameFriendsPacket_{0}", AccessToken.CurrentAccessToken.UserId), result.RawResult);
                            PlayerPrefs.SetString(string.Format("GameFriendsTimestamp_{0}", AccessToken.CurrentAccessToken.UserId), DateTime.UtcNow.ToString());
                            PlayerPrefs.Save();
                        }
                    }
                });
            }
        }
        // 取得済みの場合はすぐログイン処理
        else
        {
            LoginServer();
        }
    }

    // FB情報を解析する
    private void ParseGameFriends(JSONObject json)
    {
        // Each entry of data becomes a Friend, and missing fields keep their defaults: id "0", no
        // avatar URL, an empty name and is_silhouette false.
        if (json.HasField("data"))
        {
            json = json["data"];
            for (int i = 0; i < json.Count; ++i)
            {
                string tmpFBUserId = "0";
                bool tmpFBDefaultAvatar = false;
                string tmpFBAvatarUrl = string.Empty;
                string tmpFBName = string.Empty;

                if (json[i].HasField("id"))
                {
                    if (json[i]["id"].IsString)
                    {
                        tmpFBUserId = json[i]["id"].str;
                    }
                }

                if (json[i].HasField("picture") &&
                    json[i]["picture"].HasField("data") &&
                    json[i]["picture"]["data"].HasField("url"))
                {
                    // is_silhouette is read only when a picture URL exists, and it marks a default
                    // avatar.
                    tmpFBDefaultAvatar = json[i]["picture"]["data"]["is_silhouette"].b;
                    tmpFBAvatarUrl = json[i]["picture"]["data"]["url"].str;
                }

                if (json[i].HasField("name") && json[i]["name"].IsString)
                {
                    // JSONで取得すると絵文字や一部の記号部分だと \u0000 の形で取得できてしまうので
                    // このパターンを検知してデコードして対応する
                    tmpFBName = json[i]["name"].str;
                    if (tmpFBName.Contains("\\u"))
                    {
                        tmpFBName = DGMisc.DecodeEncodedNonAsciiCharacters(tmpFBName);
                    }
                }

                Friend newFriend = new Friend(tmpFBUserId, 0, tmpFBDefaultAvatar, tmpFBAvatarUrl, tmpFBName);
                Static.Instance.friends.Add(newFriend);

                // FB連携したユーザーを助けるを送信可能にする
                long askTimeCache = 0;
                // ask_time and send_time hold DateTime ticks as strings; ticks from 10 hours ago
                // are later than now minus one day, so asking, or below sending, is disabled for
                // that friend.
                long.TryParse(PlayerPrefs.GetString(string.Format("ask_time_{0}", tmpFBUserId), "0"), out askTimeCache);
                if (askTimeCache > 0)
                {
                    DateTime saveLimit = new DateTime(askTimeCache);
                    if (saveLimit > DateTime.Now.AddDays(-1))
                    {
                        newFriend.isAskable = false;
                    }
                }

                // FB連携したユーザーを助けるを送信可能にする
                long sendTimeCache = 0;
                long.TryParse(
                    PlayerPrefs.GetString(string.Format("send_time_{0}", tmpFBUserId), "0"),
                    out sendTimeCache
                );
                if (sendTimeCache > 0)
                {
                    DateTime saveLimit = new DateTime(sendTimeCache);
                    if (saveLimit > DateTime.Now.AddDays(-1))
                    {
                        newFriend.isSendable = false;
                    }
                }
            }
        }

        // サーバへログイン
        LoginServer();
    }

    /// <summary>
    /// ゲームサーバへログイン
    /// </summary>
    public void LoginServer()
    {
        // The button and bar reset from LoginWithFacebook is repeated here because CheckFBInit
        // reaches this method through LoadFBFriends without going through that method.
        loginButton.enabled = false;
        playButton.enabled = false;
        loginButton.gameObject.SetActive(false);
        playButton.GetComponent<RectTransform>().DOScale(0.0f, 0.3f).SetEase(Ease.InBack);

        progressBg.SetActive(true);
        progressBar.fillAmount = 0.1f;

        // パケットを構築
        var json = new JSONObject(JSONObject.Type.OBJECT);
        // The device id is stripped of hyphens and lower-cased; the social id, Facebook id and
        // token are sent as empty strings when no session exists.
        json.AddField("device_id", SystemInfo.deviceUniqueIdentifier.Replace("-", string.Empty).ToLower());
        json.AddField("device_model", SystemInfo.deviceModel);
        json.AddField("device_os", SystemInfo.operatingSystem);
        json.AddField("os_version", DGNative.Instance.OSVersion);
        json.AddField("language", Application.systemLanguage.ToString());
        json.AddField("bundle_id", Application.bundleIdentifier);
        json.AddField("app_version", Application.version);
        json.AddField("gamecenter_id", !Social.localUser.authenticated ? string.Empty : Social.localUser.id);
        json.AddField("facebook_id", !FB.IsLoggedIn ? string.Empty : AccessToken.CurrentAccessToken.UserId);
        json.AddField("facebook_token", !FB.IsLoggedIn ? string.Empty : AccessToken.CurrentAccessToken.TokenString);
        json.AddField("is_facebook", FB.IsLoggedIn);

        // FB情報を解析する
        if (FB.IsLoggedIn)
        {
            // 取得してきている友達のFacebookのIDを送信する
            List<string> gameFriendFbIds = new List<string>();
            // The Facebook ids of all loaded friends are joined into one comma-separated field.
            for (int count = 0; count < Static.Instance.friends.Count; ++count)
            {
                gameFriendFbIds.Add(Static.Instance.friends[count].fbId);
            }

            // FBIDの配列をログインパラメータに含める
            json.AddField("fb_friends", Utilities.ToCommaSeparateList(gameFriendFbIds));
        }

        // ログインログ
        GoogleAnalyticsV4.getInstance().LogEvent(
            "Login",
            FB.IsLoggedIn ? "Facebook" : "Guest",
            string.Empty,
            1
        );

        // POSTリクエストを立てる
        var formData = new WWWForm();
        // The whole JSON packet is printed, passed through DGCipher.EncryptParam and sent as the
        // single form field params.
        formData.AddField("params", DGCipher.EncryptParam(json.Print()));
        DGWWW.Instance.POST(
            Define.ServerUrl + "/user/login",
            formData,
            response =>
            {
                // Each part of the response is checked in turn; a null response, a missing
                // result_packet or a non-zero status skips all updates, but OnLoginSuccess still
                // loads Stage afterwards.
                if (response != null)
                {
                    var loginResponse = new JSONObject(response.text);
                    if (loginResponse.HasField("result_packet"))
                    {
                        var subResult = JsonUtility.FromJson<ServerResult>(loginResponse["result_packet"].Print());
                        if (subResult.status == 0)
                        {
                            if (loginResponse.HasField("user_packet"))
                            {
                                Static.Instance.UserData = JsonUtility.FromJson<User>(loginResponse["user_packet"].Print());
                                if (Static.Instance.UserData.isNoAds == 1)
                                {
                                    // 課金状態を保存する
                                    DataController.Instance.SetNoAds();
                                }

                                // ユーザーIDを取れる状態なのでログイン処理を終了させる
                                ServerConnector.Instance.isLoggedIn = true;

                                // もしログインIDが以前のデータと異なる場合はローカルのステージデータを全消去する
                                if (Static.Instance.UserData != null && 
                                    Static.Instance.UserData.userId > 0 && 
                                    PlayerPrefs.GetInt("last_user_id", 0) > 0 &&
                                    PlayerPrefs.GetInt("last_user_id") != Static.Instance.UserData.userId
                                )
                                {
                                    // Stage data is cleared only when both the stored and the new
                                    // user id are positive and differ; on a first login the stored
                                    // 0 keeps local progress.
                                    DataController.Instance.CleanStageDatas();
                                }
                                PlayerPrefs.SetInt("last_user_id", Static.Instance.UserData.userId);

                                // Unity Analyticsへユーザーを紐付る
                                UnityEngine.Analytics.Analytics.SetUserId(Static.Instance.UserData.userId.ToString());
                            }

                            ServerConnector.Instance.DoSyncUserScore(loginResponse);

                            // Server friends are matched to local friends by Facebook id with a
                            // linear search, and the first match takes last_stage, which is parsed
                            // from a string.
                            if (loginResponse.HasField("game_friends_packet") && loginResponse["game_friends_packet"].IsArray)
                            {
                                for (int count = 0; count < loginResponse["game_friends_packet"].Count; ++count)
                                {
                                    string fbId = loginResponse["game_friends_packet"][count]["fb_id"].str;
                                    for (int count2 = 0; count2 < Static.Instance.friends.Count; ++count2)
                                    {
                                        if (Static.Instance.friends[count2].fbId.CompareTo(fbId) == 0)
                                        {
                                            Static.Instance.friends[count2].lastStage = int.Parse(loginResponse["game_friends_packet"][count]["last_stage"].str);
                                            break;
                                        }
                                    }
                                }
                            }

                            if (loginResponse.HasField("inbox_count") && loginResponse["inbox_count"].IsNumber)
                            {
                                Static.Instance.inboxCount = (int)loginResponse["inbox_count"].n;
                            }
                        }
                    }
                }

                StartCoroutine(OnLoginSuccess());
            },
            5.0f
        );
    }

    /// <summary>
    /// バージョン更新チェック
    /// </summary>
    private void CheckUpdate()
    {
        // サーバ側からは一切状態を取得しないで終了とする
        versionCheck = true;
    }

    /// <summary>
    /// ゲームログイン後の処理
    /// </summary>
    public IEnumerator OnLoginSuccess()
    {
        // The bar covers the upper half during scene loading: fill is 0.5 plus half the load
        // progress, so a progress of 0.4 gives 0.7.
        progressBg.SetActive(true);
        AsyncOperation async = SceneManager.LoadSceneAsync("Stage");
        while (!async.isDone)
        {
            yield return async.isDone;
            progressBar.fillAmount = 0.5f + (async.progress * 0.5f);
        }

        yield return 0;
    }

    /// <summary>
    /// クリック音を鳴らす
    /// </summary>
    public void PlayClickSound()
    {
        if (Static.Instance.soundEffect)
        {
            SoundPool.Instance.clickSound.Play();
        }
    }

    /// <summary>
    /// Update
    /// </summary>
    void Update()
    {
        // Escキーか、AndroidのBack
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // When a quit popup has been created, Escape closes it; otherwise ShowExitPopup
            // creates one.
            if (quitPopup != null)
            {
                quitPopup.Close();
            }
            else
            {
                ShowExitPopup();
            }
        }
    }

    /// <summary>
    /// アプリ終了ポップアップを表示
    /// </summary>
    public void ShowExitPopup()
    {
        // The popup is created under uiPanel and kept in quitPopup, which Update checks on the
        // next Escape.
        quitPopup = DGPopup.Create<QuitGamePopup>(pfQuitGamePopup, uiPanel.transform, true);
        quitPopup.Show();
    }

    private void SetupLocalNotification()
    {
        // Only cancels every pending Android local notification; nothing is scheduled here.
        CancelAllNotification();
    }

    /// <summary>
    /// Returns the seconds until the next occurrence of h:m:s local time, and a time already passed
    /// today moves to tomorrow: at 22:00, a 9:00 target is 39600 seconds away.
    /// </summary>
    private int GetNextTimeSeconds(int h, int m, int s)
    {
        System.DateTime now = System.DateTime.Now;
        System.DateTime schedule = new System.DateTime(now.Year, now.Month, now.Day, h, m, s);
        if (schedule <= now)
        {
            // 過去ならば、翌日に設定
            schedule = schedule.AddDays(1d);
        }

        return (int)(schedule - now).TotalSeconds;
    }

    /// <summary>
    /// ローカル通知
    /// </summary>
    /// <param name="body"></param>
    /// <param name="second"></param>
    void SetLocalNotification(string body, int second, int tag)
    {
        // Sends an Android notification with the given tag, the delay in seconds and the body,
        // under a fixed title and white color, in Inexact mode.
        AndroidLocalNotification.SendNotification(
            tag,
            second,
            "Stars Link",
            body,
            Color.white,
            true,
            true,
            true,
            string.Empty,
            AndroidLocalNotification.NotificationExecuteMode.Inexact
        );
    }

    /// <summary>
    /// ローカル通知を全キャンセルする
    /// </summary>
    void CancelAllNotification()
    {
        AndroidLocalNotification.CancelAllNotifications();
    }
}
