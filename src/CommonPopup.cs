/*
 * Shows a dialog panel that slides down from above and back up, and holds one main action and one
 * close action for the caller. Each Show variant stops the panel's tween, stores both actions,
 * sets up the close button, then tweens the panel in. Close and OnClickMain slide the panel out,
 * then run their action and the base close. A later Show replaces the stored actions that a
 * pending slide-out would call.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CommonPopup : DGPopup {
    public Text txtTitle;
    public Text txtContent;
    public Text txtButton;
    public Button btnMain;
    public Button btnClose;

    public Transform popup;
	
	/// <summary>
	/// Called only after OnClickMain's slide-out ends, and _closeAction only after Close's, so the
	/// main button never triggers the close action.
	/// </summary>
	private Action _mainAction;
	private Action _closeAction;

    /// <summary>
    /// Leaves the three labels as they are. The panel starts 1000 units up and eases down to 0 over
    /// 0.7 s.
    /// </summary>
    public void Show(Action mainAction, Action closeAction = null) {
        // Stops a running slide-out, so its callback cannot close the popup shown now.
        popup.transform.DOKill();

        gameObject.SetActive(true);
		_mainAction = mainAction;
		_closeAction = closeAction;
        btnClose.gameObject.SetActive(true);

        popup.transform.localPosition = new Vector3(0, 1000, 0);
        popup.transform.DOLocalMoveY(0, 0.7f).SetEase(Ease.OutBack);
    }

    public void ShowWithActions(string title, string content, string button, float y, Action mainAction, Action closeAction = null) {
        // DOKill(true) first jumps any running tween to its end, so a pending OnComplete runs now,
        // with the actions held from before.
        popup.transform.DOKill(true);

        gameObject.SetActive(true);
        txtTitle.text = title;
        txtContent.text = content;
        txtButton.text = button;
        _mainAction = mainAction;
        _closeAction = closeAction;
        btnClose.gameObject.SetActive(true);

        popup.transform.localPosition = new Vector3(0, 1000, 0);
        // y sets where the panel comes to rest; for example, 50 stops it 50 units above where Show
        // stops it.
        popup.transform.DOLocalMoveY(y, 0.7f).SetEase(Ease.OutBack);
    }

    public void ShowForUpdate(string title, string content, string button, bool isForce, Action mainAction, Action closeAction = null) {
        popup.transform.DOKill(true);

        gameObject.SetActive(true);
        txtTitle.text = title;
        txtContent.text = content;
        txtButton.text = button;
        _mainAction = mainAction;
        _closeAction = closeAction;

        // A forced update hides the close button, which leaves the main button as the only way
        // out.
        if (isForce) {
            btnClose.gameObject.SetActive(false);
        } else {
            btnClose.gameObject.SetActive(true);
        }

        popup.transform.localPosition = new Vector3(0, 1000, 0);
        popup.transform.DOLocalMoveY(0, 0.7f).SetEase(Ease.OutBack);
    }

    public override void Close() {
        popup.transform.DOLocalMoveY(1000, 0.7f).SetEase(Ease.OutBack).OnComplete(() => {
			if (_closeAction != null) {
				_closeAction();
			}
			base.Close();
		});
    }
    
	public void OnClickMain() {
		// The main action runs after the popup is hidden; then the popup closes.
		popup.transform.DOLocalMoveY(1000, 0.7f).SetEase(Ease.OutBack).OnComplete(() => {
		    gameObject.SetActive(false);
	        if (_mainAction != null) {
	            _mainAction();
            }
			base.Close();
		});
	}
}
