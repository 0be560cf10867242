using UnityEngine;

/// <summary>
/// Takes the game's banner away once ads are turned off.
/// </summary>
public class AdsManager : DGSingleton<AdsManager>
{
    /// <summary>
    /// Hides the banner and removes its object; nothing happens when no banner was made.
    /// </summary>
    public void DestroyBanner()
    {
        AdmobBanner banner = FindObjectOfType<AdmobBanner>();
        if (banner != null)
        {
            banner.Hide();
            Destroy(banner.gameObject);
        }
    }
}
