/*
 * Gives the quit screen its own scene-surviving banner, a medium rectangle at the bottom under a
 * separate key. The first Show creates and loads the ad, and later calls show it. OnAdLoaded hides
 * a freshly loaded ad when Hide came first.
 */
using GoogleMobileAds.Api;
using UnityEngine;

public class AdmobBannerQuit : MonoBehaviour {

	private static AdmobBannerQuit _instance;
	public static AdmobBannerQuit	Instance {
		get {
			if (!_instance) {
				_instance = GameObject.FindObjectOfType<AdmobBannerQuit>();
				
				if (!_instance) {
					var go = new GameObject("AdmobBannerQuit");
					_instance = go.AddComponent<AdmobBannerQuit>();
				}
			}
			
			return _instance;
		}
	}
	
	private BannerView	adMobBanner;
	/// <summary>
	/// Only Show and Hide set this flag; OnAdLoaded reads it to decide whether a finished load
	/// stays visible.
	/// </summary>
	private bool		isBannerShow = false;
	
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void	Init()
	{
		adMobBanner = new BannerView(Define.AdMobBannerKeyQuit, AdSize.MediumRectangle, AdPosition.Bottom);
			
		// Called when an ad request has successfully loaded.
		adMobBanner.OnAdLoaded += OnAdLoaded;
		// Called when an ad request failed to load.
		adMobBanner.OnAdFailedToLoad += OnAdFailedToLoad;
		
        AdRequest request = new AdRequest.Builder().Build();

        // Load the banner with the request.
        adMobBanner.LoadAd(request);
    }

	public void Show()
	{	
		Debug.Log("Show quit banner");
		isBannerShow = true;
		if (adMobBanner != null) {
			adMobBanner.Show();
		} else {
			Init();
		}
	}
	
	public void Hide()
	{
		isBannerShow = false;
		if (adMobBanner != null) {
			adMobBanner.Hide();
		}
	}
	
	public void		ResetAd()
	{
		// The destroy step unhooks both handlers before Init builds a fresh view and requests a
		// new ad.
		DestroyBanner();
		Init();
	}
	
	private void	DestroyBanner()
	{
		if (adMobBanner != null)
        {
			adMobBanner.OnAdLoaded -= OnAdLoaded;
			adMobBanner.OnAdFailedToLoad -= OnAdFailedToLoad;
			adMobBanner.Destroy();
		}
	}
	
	private void OnAdLoaded(object sender, System.EventArgs args) {
		BannerView bv = (BannerView)sender;
		if (isBannerShow == false) {
			bv.Hide();
		}
    }
	
    private void OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
    }
}
