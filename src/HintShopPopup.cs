/*
 * Hint shop popup. On start it replaces the three price labels with store prices. Its buttons
 * either play a reward video or buy a hint pack through IAPController. Each success path adds
 * hints through DataController, which returns the new total. It then refreshes the hint counter of
 * the first set scene reference in Static, checked in the order gameScene, stageScene, blackScene.
 * Every path then closes the popup, which slides up before the base close.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class HintShopPopup : ShopPopup {
	public RectTransform rtPopup;
	public Text txtPrice5;
	public Text txtPrice20;
	public Text txtPrice70;

	/// <summary>
	/// Runs base.Start first. A label keeps its prefab text when the controller, the product or the
	/// localized price string is missing or empty.
	/// </summary>
	private void Start() {
		base.Start();
        
        if (IAPController.Instance != null && IAPController.Instance.iapController != null) {
            Product product5 = IAPController.Instance.iapController.products.WithID(Define.IAP_HINT_5);
            Product product20 = IAPController.Instance.iapController.products.WithID(Define.IAP_HINT_20);
            Product product70 = IAPController.Instance.iapController.products.WithID(Define.IAP_HINT_70);
            
            if (product5 != null) {
                string localPrice5 = product5.metadata.localizedPriceString;
                if (!String.IsNullOrEmpty(localPrice5)) {
                    txtPrice5.text = localPrice5;
                }
            }
            
            if (product20 != null) {
                string localPrice20 = product20.metadata.localizedPriceString;
                if (!String.IsNullOrEmpty(localPrice20)) {
                    txtPrice20.text = localPrice20;
                }
            }
            
            if (product70 != null) {
                string localPrice70 = product70.metadata.localizedPriceString;
                if (!String.IsNullOrEmpty(localPrice70)) {
                    txtPrice70.text = localPrice70;
                }
            }
        }
	}

	/// <summary>
	/// Starts the panel 1000 units up and eases it to y = 30 over one second. It does not activate
	/// the object.
	/// </summary>
	public void Show() {
		rtPopup.anchoredPosition = new Vector2(0, 1000.0f);
		rtPopup.DOAnchorPos(new Vector2(0, 30.0f), 1.0f).SetEase(Ease.OutBack);
	}

	public void AskHint() {
		// Only the first non-null scene gets the call; if none is set, nothing happens.
		if (Static.Instance.gameScene != null) {
			Static.Instance.gameScene.ShowGift();
		} else if (Static.Instance.stageScene != null) {
			Static.Instance.stageScene.ShowGift();
		} else if (Static.Instance.blackScene != null) {
			Static.Instance.blackScene.ShowGift();
		}
	}

	public void GetFreeHint() {
		// The callback closes the popup whether or not the video granted the reward; a hint is
		// added only when isOk is true.
		AdmobVideoAds.Instance.ShowRewardVideo((bool isOk) => {
			if (isOk) {
				int hintCount = DataController.Instance.UpdateHintCount(1);
				if (Static.Instance.gameScene != null) {
					Static.Instance.gameScene.SetHintCountText(hintCount);
				} else if (Static.Instance.stageScene != null) {
					// stageScene's UpdateHintCount takes no count, so the returned total is not
					// passed to it.
					Static.Instance.stageScene.UpdateHintCount();
				} else if (Static.Instance.blackScene != null) {
					Static.Instance.blackScene.SetHintCountText(hintCount);
				}
			}
			Close();
		});
	}

	public void BuyHint5() {
		// The spinner started here is stopped first thing in the purchase callback, on success or
		// failure alike.
		Handheld.StartActivityIndicator();
		IAPController.Instance.BuyHint5((bool isOk, string productId) => {
			Handheld.StopActivityIndicator();
			if (isOk) {
				int hintCount = DataController.Instance.UpdateHintCount(5);
				if (Static.Instance.gameScene != null) {
					Static.Instance.gameScene.SetHintCountText(hintCount);
				} else if (Static.Instance.stageScene != null) {
					Static.Instance.stageScene.UpdateHintCount();
				} else if (Static.Instance.blackScene != null) {
					Static.Instance.blackScene.SetHintCountText(hintCount);
				}
			}
			Close();
		});		
	}

	public void BuyHint20() {
		Handheld.StartActivityIndicator();
		IAPController.Instance.BuyHint20((bool isOk, string productId) => {
			Handheld.StopActivityIndicator();
			if (isOk) {
				int hintCount = DataController.Instance.UpdateHintCount(20);
				if (Static.Instance.gameScene != null) {
					Static.Instance.gameScene.SetHintCountText(hintCount);
				} else if (Static.Instance.stageScene != null) {
					Static.Instance.stageScene.UpdateHintCount();
				} else if (Static.Instance.blackScene != null) {
					Static.Instance.blackScene.SetHintCountText(hintCount);
				}
			}
			Close();
		});		
	}

	public void BuyHint70() {
		Handheld.StartActivityIndicator();
		IAPController.Instance.BuyHint70((bool isOk, string productId) => {
			Handheld.StopActivityIndicator();
			if (isOk) {
				int hintCount = DataController.Instance.UpdateHintCount(75);
				if (Static.Instance.gameScene != null) {
					Static.Instance.gameScene.SetHintCountText(hintCount);
				} else if (Static.Instance.stageScene != null) {
					Static.Instance.stageScene.UpdateHintCount();
				} else if (Static.Instance.blackScene != null) {
					Static.Instance.blackScene.SetHintCountText(hintCount);
				}
			}
			Close();
		});		
	}

	public override void Close() {
		// Slides up over 0.5 s with InBack, so base.Close runs only after the panel is off screen.
		rtPopup.DOAnchorPos(new Vector2(0, 1000), 0.5f).SetEase(Ease.InBack).OnComplete(() => {
			base.Close();
		});
	}
}
