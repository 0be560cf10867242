/*
 * Quit dialog that swaps ad banners while it is open. Show hides the main banner, remembering
 * whether it was up, and shows the quit banner in portrait; Close reverses this. Update polls the
 * screen shape every frame and re-places the panel and its more-games button when the layout
 * changes.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class QuitGamePopup : DGPopup
{
	[HideInInspector]
	public ScreenOrientation lastOrientation;

	public RectTransform rtPopup;
	public RectTransform rtMoreGames;
    
    /// <summary>
    /// Set only in Show when ads are on. Close brings back the main banner only if it was showing
    /// then.
    /// </summary>
    private bool bannerWasShowing;

	public void Show()
	{
		gameObject.SetActive(true);
        
        if (!Static.Instance.isNoAds) {
            bannerWasShowing = AdmobBanner.Instance.isBannerShow;
            if (bannerWasShowing) {
                AdmobBanner.Instance.Hide();
            }
			
			if (Screen.width < Screen.height) {
			    AdmobBannerQuit.Instance.Show();
			}
        }
	}
    
	public void OnQuitGame()
	{
		// Ends the process at once instead of going through Application.Quit.
		System.Diagnostics.Process.GetCurrentProcess().Kill();
	}
	
	public void OnClickMoreGame()
	{
		Application.OpenURL(Define.ArtistUrl);
	}
	
	public override void Close()
	{
		if (!Static.Instance.isNoAds) {
			AdmobBannerQuit.Instance.Hide();
			
			if (!Static.Instance.isNoAds && bannerWasShowing) {
				AdmobBanner.Instance.Show();
			}
		}
		base.Close();
	}

	void Update()
	{
		if (Screen.width > Screen.height) {
			// lastOrientation holds the layout last applied, so positions and banners change once
			// per switch, not every frame.
			if (lastOrientation != ScreenOrientation.LandscapeLeft) {
				if (lastOrientation == ScreenOrientation.Portrait && !Static.Instance.isNoAds) {
					AdmobBannerQuit.Instance.Hide();
				}
				rtPopup.anchoredPosition = new Vector2(0, 50);
				rtMoreGames.anchoredPosition = new Vector2(0, -180);

				lastOrientation = ScreenOrientation.LandscapeLeft;
			}
		} else {
			if (lastOrientation != ScreenOrientation.Portrait) {
				// Reshows the quit banner back in portrait, as Show does.
				if (lastOrientation == ScreenOrientation.LandscapeLeft && !Static.Instance.isNoAds) {
					AdmobBannerQuit.Instance.Show();
				}
				rtPopup.anchoredPosition = new Vector2(0, 150);
				rtMoreGames.anchoredPosition = new Vector2(0, -80);

				lastOrientation = ScreenOrientation.Portrait;                    	
			}
		}
	}
}
