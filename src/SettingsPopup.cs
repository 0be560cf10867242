/*
 * Runs the settings popup. On Start it reads saved preferences and the shared state in
 * Static.Instance, then sets the language dropdown, the sound and music switches, the Facebook
 * button label, whether the restore button shows, and the support ID. Show chooses which buttons
 * appear for the calling scene and slides the panel in. Each toggle handler flips a flag in
 * Static.Instance, saves it to PlayerPrefs as 0 or 1, and animates its switch the same way Start
 * does. The language handler saves the name that Start reads back the next time the popup opens.
 * The social, Facebook and purchase-restore handlers hand off to those services and do their work
 * only inside the callbacks.
 */
using UnityEngine;
using DG.Tweening;
using I2.Loc;
using Facebook.Unity;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms.GameCenter;

using DG.Tweening.Core;
using UnityEngine.SocialPlatforms;
using System;
using UnityEngine.UI;
using GooglePlayGames;
using UnityEngine.SceneManagement;

using DG.Tweening.Plugins.Options;

public class SettingsPopup : DGPopup
{
    public RectTransform rtPopup;

    public Button btnRestart;
    public Button btnExit;

    public Button btnAchievement;
    public Button btnLeaderBoard;

    public Image imgSound;
    public Image imgMusic;

    /// <summary>
    /// Knob of the sound switch, slid along local x between -15 (off) and 15 (on).
    /// </summary>
    public GameObject handleSound;
    public GameObject handleMusic;

    /// <summary>
    /// Option indices 0 to 12 must stay in the same order as both the Start chain and the
    /// SetLanguage switch.
    /// </summary>
    public Dropdown languageBox;

    public Text txtFacebookLogin;

    /// <summary>
    /// Restore-purchases control, hidden on every platform except iPhone.
    /// </summary>
    public GameObject objRestore;

    public GameObject pfCreditPopup;

    public Text txtSupportId;

    public override void Start()
    {
        base.Start();

        // PlayerPrefs returns an empty string when nothing is saved. That value, or any name not
        // listed, reaches the final else and selects index 0 (English).
        string language = PlayerPrefs.GetString("language");
        
        if(language.CompareTo("English") == 0)
        {
            languageBox.value = 0;
        }
        else if(language.CompareTo("Korean") == 0)
        {
            languageBox.value = 1;
        }
        else if(language.CompareTo("Japanese") == 0)
        {
            languageBox.value = 2;
        }
        else if(language.CompareTo("Spanish") == 0)
        {
            languageBox.value = 3;
        }
        else if(language.CompareTo("German") == 0)
        {
            languageBox.value = 4;
        }
        else if(language.CompareTo("Thai") == 0)
        {
            languageBox.value = 5;
        }
        else if (language.CompareTo("French") == 0)
        {
            languageBox.value = 6;
        }
        else if (language.CompareTo("Indonesian") == 0)
        {
            languageBox.value = 7;
        }
        else if (language.CompareTo("Chinese-SW") == 0)
        {
            languageBox.value = 8;
        }
        else if (language.CompareTo("Chinese-TW") == 0)
        {
            languageBox.value = 9;
        }
        else if (language.CompareTo("Malay") == 0)
        {
            languageBox.value = 10;
        }
        else if (language.CompareTo("Russian") == 0)
        {
            languageBox.value = 11;
        }
        else if (language.CompareTo("Arabic") == 0)
        {
            languageBox.value = 12;
        }
        else
        {
            languageBox.value = 0;
        }

        // Snaps the switch visuals to the saved state on open, with the same positions, tint and
        // 0.3 s timing that SoundToggle uses.
        if (Static.Instance.soundEffect == true)
        {
            handleSound.transform.DOLocalMoveX(15, 0.3f).SetEase(Ease.OutQuad);
            imgSound.DOColor(new Color32(131, 192, 118, 255), 0.3f);
        }
        else
        {
            handleSound.transform.DOLocalMoveX(-15, 0.3f).SetEase(Ease.OutQuad);
            imgSound.DOColor(new Color32(153, 157, 169, 255), 0.3f);
        }

        if (Static.Instance.backgroundMusic == true)
        {
            handleMusic.transform.DOLocalMoveX(15, 0.3f).SetEase(Ease.OutQuad);
            imgMusic.DOColor(new Color32(131, 192, 118, 255), 0.3f);
        }
        else
        {
            handleMusic.transform.DOLocalMoveX(-15, 0.3f).SetEase(Ease.OutQuad);
            imgMusic.DOColor(new Color32(153, 157, 169, 255), 0.3f);
        }

        // If the SDK is not initialized yet, the label keeps whatever term it was authored with.
        if (FB.IsInitialized == true)
        {
            if (FB.IsLoggedIn == true)
            {
                // Logged in, the button offers logout. FacebookLogin takes the logout branch in
                // the same case.
                txtFacebookLogin.GetComponent<Localize>().SetTerm("FBLogout", null);
            }
            else
            {
                txtFacebookLogin.GetComponent<Localize>().SetTerm("FBLogin", null);
            }
        }

        if(Application.platform != RuntimePlatform.IPhonePlayer)
        {
            objRestore.SetActive(false);
        }

        // The support line is only written when user data exists and holds a non-empty ID.
        // Otherwise the text keeps its authored value.
        if (Static.Instance.UserData != null && string.IsNullOrEmpty(Static.Instance.UserData.supportId) == false)
        {
            txtSupportId.text = string.Format("SUPPORT ID : {0}", Static.Instance.UserData.supportId);
        }
    }

    public void Show(SceneType sceneType)
    {
        // Only STAGE and GAME change the buttons. Any other scene type leaves them as they were
        // last set.
        if(sceneType == SceneType.STAGE)
        {
            btnRestart.gameObject.SetActive(false);
            btnExit.gameObject.SetActive(false);

            btnAchievement.gameObject.SetActive(true);
            btnLeaderBoard.gameObject.SetActive(true);
        }
        else if (sceneType == SceneType.GAME)
        {
            btnRestart.gameObject.SetActive(true);
            btnExit.gameObject.SetActive(true);

            btnAchievement.gameObject.SetActive(false);
            btnLeaderBoard.gameObject.SetActive(false);
        }

        // Starts the panel at y 1000 and eases it to y 30 over 1 s. OutBack overshoots slightly
        // past 30 before it settles.
        rtPopup.anchoredPosition = new Vector2(0, 1000);
        rtPopup.DOAnchorPos(new Vector2(0, 30), 1).SetEase(Ease.OutBack);
    }

    public void RestartGame()
    {
        // gameScene takes precedence over blackScene. If both are null the call does nothing.
        if (Static.Instance.gameScene != null)
        {
            Static.Instance.gameScene.RestartGame();
        }
        else if (Static.Instance.blackScene != null)
        {
            Static.Instance.blackScene.RestartGame();
        }
    }

    public void ExitToMap()
    {
        if (Static.Instance.gameScene != null)
        {
            Static.Instance.gameScene.ExitToMap();
        }
        else if (Static.Instance.blackScene != null)
        {
            Static.Instance.blackScene.ExitToMap();
        }
    }

    public void SoundToggle()
    {
        // Each branch writes the flag, persists it under "is_sound_on" and moves the knob. Start
        // later reads only the flag, so these must stay in step.
        if(Static.Instance.soundEffect == true)
        {
            Static.Instance.soundEffect = false;
            PlayerPrefs.SetInt("is_sound_on", 0);
            handleSound.transform.DOLocalMoveX(-15, 0.3f).SetEase(Ease.OutQuad);
            imgSound.DOColor(new Color32(153, 157, 169, 255), 0.3f);
        }
        else
        {
            Static.Instance.soundEffect = true;
            PlayerPrefs.SetInt("is_sound_on", 1);
            handleSound.transform.DOLocalMoveX(15, 0.3f).SetEase(Ease.OutQuad);
            imgSound.DOColor(new Color32(131, 192, 118, 255), 0.3f);
        }
    }

    public void MusicToggle()
    {
        if(Static.Instance.backgroundMusic == true)
        {
            Static.Instance.backgroundMusic = false;
            PlayerPrefs.SetInt("is_music_on", 0);
            handleMusic.transform.DOLocalMoveX(-15, 0.3f).SetEase(Ease.OutQuad);
            imgMusic.DOColor(new Color32(153, 157, 169, 255), 0.3f);
            // Besides saving the flag, the music toggle stops or resumes the shared background
            // track right away.
            SoundPool.Instance.backgroundMusic.Stop();
        }
        else
        {
            Static.Instance.backgroundMusic = true;
            PlayerPrefs.SetInt("is_music_on", 1);
            handleMusic.transform.DOLocalMoveX(15, 0.3f).SetEase(Ease.OutQuad);
            imgMusic.DOColor(new Color32(131, 192, 118, 255), 0.3f);
            SoundPool.Instance.backgroundMusic.Play();
        }
    }

    public void SetLanguage(int value)
    {
        // Any value outside 0 to 12 keeps this English default.
        string tempLanguage = "English";

        switch (value)
        {
            case 0:
                tempLanguage = "English";
                break;
            case 1:
                tempLanguage = "Korean";
                break;
            case 2:
                tempLanguage = "Japanese";
                break;
            case 3:
                tempLanguage = "Spanish";
                break;
            case 4:
                tempLanguage = "German";
                break;
            case 5:
                tempLanguage = "Thai";
                break;
            case 6:
                tempLanguage = "French";
                break;
            case 7:
                tempLanguage = "Indonesian";
                break;
            case 8:
                tempLanguage = "Chinese-SW";
                break;
            case 9:
                tempLanguage = "Chinese-TW";
                break;
            case 10:
                tempLanguage = "Malay";
                break;
            case 11:
                tempLanguage = "Russian";
                break;
            case 12:
                tempLanguage = "Arabic";
                break;
        }

        // Switches the I2 localization language at once and saves the same name string that Start
        // compares against on the next open.
        LocalizationManager.CurrentLanguage = tempLanguage;
        PlayerPrefs.SetString("language", tempLanguage);
    }

    public void ShowAchievement()
    {
        if(Social.localUser.authenticated == true)
        {
            Social.ShowAchievementsUI();
        }
        else
        {
            // When authentication fails, nothing is shown and no message is logged. A success
            // clears the "GameCenterFail" flag before the achievements UI opens.
            Social.localUser.Authenticate((bool success) => 
            {
                if (success == true)
                {
                    PlayerPrefs.SetInt("GameCenterFail", 0);
                    Social.ShowAchievementsUI();
                }
            });
        }
    }

    public void ShowLeaderBoard()
    {
        if (Social.localUser.authenticated == true)
        {
            // The leaderboard opens through the Google Play Games platform with
            // Define.scoreBoardId, not through the generic Social call that achievements use.
            PlayGamesPlatform.Instance.ShowLeaderboardUI(Define.scoreBoardId);
        }
        else
        {
            Debug.Log("Social not authenticated");

            // Social.localUser.Authenticate((bool success) => {...}); 라는 라인은, Social.localUser의 Authenticate를 호출하는데, 인증 여부를 진행 콜백을 통해 알려줍니다.
            Social.localUser.Authenticate((bool success) =>
            {
                if (success == true)
                {
                    PlayerPrefs.SetInt("GameCenterFail", 0);
                    Debug.Log("Authenticated, checking achievements");
                    PlayGamesPlatform.Instance.ShowLeaderboardUI(Define.scoreBoardId);
                }
                else
                {
                    Debug.Log("Failed to authenticate");
                }
            });
        }
    }

    public void FacebookLogin()
    {
        if (FB.IsLoggedIn == true)
        {
            // Logout and a successful login both reload the "Intro" scene. A cancelled or failed
            // login stays in the popup.
            FB.LogOut();
            Debug.Log("FB Logout");

            SceneManager.LoadScene("Intro");
        }
        else
        {
            List<string> permission = new List<string>();
            permission.Add("public_profile,user_friends,email");

            FB.LogInWithReadPermissions(permission, delegate (ILoginResult result)
            {
                if (!result.Cancelled && FB.IsLoggedIn)
                {
                    Debug.Log("Facebook login success => " + AccessToken.CurrentAccessToken.UserId);

                    SceneManager.LoadScene("Intro");
                }
                else
                {
                    Debug.Log("Facebook login failed");
                }
            });
        }
    }

    public void RestoreIAP()
    {
        // The callback acts only on a successful restore of the no-ads product. Other product IDs
        // or failures are ignored.
        DGSingleton<IAPController>.Instance.RestoreIAP((bool isOk, string productId) =>
        {
            if (isOk == true && productId.CompareTo(Define.IAP_NO_ADS) == 0)
            {
                DataController.Instance.SetNoAds();

                // The stage scene also hides its no-ads button. If neither scene exists, only the
                // data flag is set.
                if (Static.Instance.stageScene != null)
                {
                    Static.Instance.stageScene.SetBannerAdsVisible(false);
                    Static.Instance.stageScene.btnNoAds.SetActive(false);
                }
                else if (Static.Instance.gameScene != null)
                {
                    Static.Instance.gameScene.SetBannerAdsVisible(false);
                }
            }
        });
    }

    public void ShowCredit()
    {
        GameObject creditPopup = Instantiate(pfCreditPopup);
        // Parents the credit popup to this popup's parent, so it sits beside it. Passing false
        // keeps the prefab's local layout rather than its world position.
        creditPopup.GetComponent<RectTransform>().SetParent(transform.parent, false);
    }
}
