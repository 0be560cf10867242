using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The in-app store: no-ads and three hint packs. Every Buy/Restore answers its callback with
/// (ok, productId) once per answer. The callers grant what was bought (HintShopPopup adds the
/// hints, StageScene/AdsFreePopup/SettingsPopup turn ads off), so a purchase answered to a waiting
/// callback is not granted here again; one arriving with nobody waiting (an interrupted purchase
/// finished at start) is granted here.
/// </summary>
public class IAPController : DGSingleton<IAPController>, IStoreListener
{
    public IStoreController iapController;

    private IExtensionProvider extensions;
    private Dictionary<string, Action<bool, string>> pending = new Dictionary<string, Action<bool, string>>();
    private Action<bool, string> restoreCallback;
    private bool restoredAny;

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
        if (iapController == null || extensions == null || restoreCallback != null)
        {
            callback(false, Define.IAP_NO_ADS);
            return;
        }
        restoreCallback = callback;
        restoredAny = false;
        extensions.GetExtension<IAppleExtensions>().RestoreTransactions(OnRestoreFinished);
    }

    public void RestoreNoAds(Action<bool, string> callback)
    {
        RestoreIAP(callback);
    }

    void Buy(string productId, Action<bool, string> callback)
    {
        if (iapController == null || pending.ContainsKey(productId))
        {
            callback(false, productId);
            return;
        }
        pending[productId] = callback;
        iapController.InitiatePurchase(productId);
    }

    void OnRestoreFinished(bool success)
    {
        Action<bool, string> callback = restoreCallback;
        restoreCallback = null;
        if (callback != null && !restoredAny)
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
        string productId = args.purchasedProduct.definition.id;
        Action<bool, string> callback;
        if (pending.TryGetValue(productId, out callback))
        {
            pending.Remove(productId);
            callback(true, productId);
        }
        else if (restoreCallback != null)
        {
            restoredAny = true;
            restoreCallback(true, productId);
        }
        else
        {
            Grant(productId);
        }
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// A failure naming no product fails every purchase waiting.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        List<string> failed = new List<string>(pending.Keys);
        if (product != null)
        {
            failed = failed.Contains(product.definition.id) ? new List<string> { product.definition.id } : new List<string>();
        }
        foreach (string productId in failed)
        {
            Action<bool, string> callback = pending[productId];
            pending.Remove(productId);
            callback(false, productId);
        }
    }

    void Grant(string productId)
    {
        if (productId == Define.IAP_NO_ADS)
        {
            DataController.Instance.SetNoAds();
        }
        else if (productId == Define.IAP_HINT_5)
        {
            DataController.Instance.UpdateHintCount(5);
        }
        else if (productId == Define.IAP_HINT_20)
        {
            DataController.Instance.UpdateHintCount(20);
        }
        else if (productId == Define.IAP_HINT_70)
        {
            DataController.Instance.UpdateHintCount(75);
        }
    }
}
