/*
 * Offers the no-ads purchase. On start it shows the store's localized price in the label. Buying
 * goes through the IAP controller, with the indicator shown until the callback runs, and a
 * successful purchase marks the game ads-free. Every exit plays the "Popup Close" animation.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class AdsFreePopup : DGPopup
{
    public Animator anim;
    public Text txtPriceAdsFree;

    public override void Start()
    {
        base.Start();

        // If any step in this chain is missing, the label keeps its prefab text.
        if (DGSingleton<IAPController>.Instance != null)
        {
            if (DGSingleton<IAPController>.Instance.iapController != null)
            {
                Product productNoAds = DGSingleton<IAPController>.Instance.iapController.products.WithID(Define.IAP_NO_ADS);

                if (productNoAds != null)
                {
                    string priceStr = productNoAds.metadata.localizedPriceString;
                    // An empty localized price would blank the label, so it is skipped.
                    if (string.IsNullOrEmpty(priceStr) == false)
                    {
                        txtPriceAdsFree.text = priceStr;
                    }
                }
            }
        }
    }

    public void BuyAdsFree()
    {
        DGSingleton<Indicator>.Instance.Show();
        DGSingleton<IAPController>.Instance.BuyNoAds((isOk, productId) =>
        {
            DGSingleton<Indicator>.Instance.Hide();

            if (isOk == true)
            {
                DGSingleton<GameData>.Instance.IsAdsFree = true;
            }

            // This runs after both success and failure, so the popup closes either way.
            anim.Play("Popup Close");

            
        });
    }

    public void OnClickClose()
    {
        anim.Play("Popup Close");
    }

    public override void OnBackButtonPressed()
    {
        anim.Play("Popup Close");
    }
}
