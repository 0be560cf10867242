/*
 * Keeps one bottom smart-banner ad alive across scenes and offers helpers for sizing around it.
 * Callers reach it through Instance, which reuses a component already in the scene or creates one.
 * Show loads the banner on first use. Show and Hide set the isBannerShow flag, and OnAdLoaded
 * checks it, so a banner that finishes loading after Hide is hidden again.
 */
using GoogleMobileAds.Api;
using UnityEngine;

public class AdmobBanner : MonoBehaviour {

	private static AdmobBanner _instance;
	public static AdmobBanner	Instance {
		get {
			// Unity's bool test treats a destroyed component as false, so a lost instance is found
			// again or rebuilt.
			if (!_instance) {
				_instance = GameObject.FindObjectOfType<AdmobBanner>();
				
				if (!_instance) {
					var go = new GameObject("AdmobBanner");
					_instance = go.AddComponent<AdmobBanner>();
				}
			}
			
			return _instance;
		}
	}

	private BannerView	adMobBanner;
	public bool			isBannerShow = false;
	
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void	Init()
	{
        adMobBanner = new BannerView(Define.AdMobBannerKey, AdSize.SmartBanner, AdPosition.Bottom);
			
		// Called when an ad request has successfully loaded.
		adMobBanner.OnAdLoaded += OnAdLoaded;
		// Called when an ad request failed to load.
		adMobBanner.OnAdFailedToLoad += OnAdFailedToLoad;

        AdRequest request = new AdRequest.Builder().Build();
        
        // Load the banner with the request.
        adMobBanner.LoadAd(request);
    }

	public int GetBannerHeight() {
        // Asks the Android SDK for the smart-banner height, in pixels, for the current activity;
        // each using block releases its Java reference.
        using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
        using (AndroidJavaClass c = new AndroidJavaClass("com.google.android.gms.ads.AdSize"))
        using (AndroidJavaObject smartBanner = c.GetStatic<AndroidJavaObject>("SMART_BANNER"))
        {
            return smartBanner.Call<int>("getHeightInPixels", obj_Activity);
        }
    }

	public static float DeviceDiagonalSizeInInches ()
	{
		// Pixels divided by dots per inch give inches: 1080 x 1920 at 480 dpi gives 2.25 and 4, so
		// the diagonal is about 4.59. A reported dpi of 0 makes both sides infinite.
		float screenWidth = Screen.width / Screen.dpi;
		float screenHeight = Screen.height / Screen.dpi;
		float diagonalInches = Mathf.Sqrt (Mathf.Pow (screenWidth, 2) + Mathf.Pow (screenHeight, 2));
 
		Debug.Log ("Getting device inches: " + diagonalInches);
 
		return diagonalInches;
	}

	public float	GetBannerSizeRate() {
		// 160 dpi is Android's baseline density, so 480 dpi gives a rate of 3.
		return Screen.dpi/160f;
	}

	public void Show()
	{
		Debug.Log("Show small banner");
		isBannerShow = true;
		if (adMobBanner != null)
        {
            adMobBanner.Show();
		}
		else
        {
			// With no banner yet, the first Show only creates and loads it instead of calling
			// Show.
			Init();
		}
	}
	
	public void Hide()
	{
		isBannerShow = false;
		if (adMobBanner != null)
        {
			adMobBanner.Hide();
		}
	}
	
	public void		ResetAd()
	{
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
