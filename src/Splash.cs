/*
 * Caps the frame rate at 60 on mobile, activates Google Play Games as the Social platform, starts
 * Facebook initialization without waiting for it, and loads Intro after 1.5 seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using Facebook.Unity;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class Splash : MonoBehaviour
{
    private IEnumerator Start()
    {
        if (UnityEngine.Application.isMobilePlatform)
        {
            Application.targetFrameRate = 60;
        }
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);

        var config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);

        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();

        // IntroScene's CheckFBInit polls for this to complete.
        if (!FB.IsInitialized)
        {
            FB.Init(() =>
            {
            });
        }

        yield return new WaitForSeconds(1.5f);

        SceneManager.LoadScene("Intro");
    }
}
