using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The in-app store: no-ads and three hint packs. The store answers each Buy/Restore at once, so
/// one waiting callback is kept; it gets (ok, productId) once per answer. The callers grant what
/// was bought (HintShopPopup adds the hints, StageScene/AdsFreePopup/SettingsPopup turn ads off).
/// </summary>
public class IAPController : DGSingleton<IAPController>, IStoreListener
{
    public IStoreController iapController;

    private IExtensionProvider extensions;
    private Action<bool, string> callback;

    public override void Awake()
    {
        base.Awake();
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(Define.IAP_NO_ADS, ProductType.NonConsumable);
        builder.AddProduct(Define.IAP_HINT_5, ProductType.Consumable);
        builder.AddProduct(Define.IAP_HINT_20, ProductType.Consumable);
        builder.AddProduct(Define.IAP_HINT_70, ProductType.Consumable);
        UnityPurchasing.Initialize(this, builder);
    }

    public void BuyNoAds(Action<bool, string> callback)
    {
        Buy(Define.IAP_NO_ADS, callback);
    }

    public void BuyHint5(Action<bool, string> callback)
    {
        Buy(Define.IAP_HINT_5, callback);
    }

    public void BuyHint20(Action<bool, string> callback)
    {
        Buy(Define.IAP_HINT_20, callback);
    }

    public void BuyHint70(Action<bool, string> callback)
    {
        Buy(Define.IAP_HINT_70, callback);
    }

    /// <summary>
    /// Answers (true, id) for each product the store gives back, or (false, no-ads id) when it
    /// gives back none.
    /// </summary>
    public void RestoreIAP(Action<bool, string> callback)
    {
        this.callback = callback;
        extensions.GetExtension<IAppleExtensions>().RestoreTransactions(OnRestoreFinished);
    }

    public void RestoreNoAds(Action<bool, string> callback)
    {
        RestoreIAP(callback);
    }

    void Buy(string productId, Action<bool, string> callback)
    {
        this.callback = callback;
        iapController.InitiatePurchase(productId);
    }

    void OnRestoreFinished(bool success)
    {
        if (!success)
        {
            callback(false, Define.IAP_NO_ADS);
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        iapController = controller;
        this.extensions = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("IAPController: store not available: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        callback(true, args.purchasedProduct.definition.id);
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        callback(false, product.definition.id);
    }
}
