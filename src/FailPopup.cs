/*
 * Slides the failure panel in from above. Play again, exit to map and close each slide it back up
 * before acting. Close is overridden so base.Close runs only after the exit tween.
 */
using DG.Tweening;
using UnityEngine;

public class FailPopup : DGPopup
{
    public RectTransform rtPopup;

    public void Show()
    {
        rtPopup.anchoredPosition = new Vector2(0, 1000);
        rtPopup.DOAnchorPos(new Vector2(0, 30), 1.0f).SetEase(Ease.OutBack);
    }

    public void PlayAgain()
    {
        // Once the panel is off screen, the game is ended and restarted, then the overridden Close
        // tweens the panel again before closing.
        rtPopup.DOAnchorPos(new Vector2(0, 1000), 0.5f).SetEase(Ease.InBack).OnComplete(() =>
        {
            Static.Instance.gameScene.EndGame();
            Static.Instance.gameScene.StartGame();
            Close();
        });

    }

    public void ExitToMap()
    {
        rtPopup.DOAnchorPos(new Vector2(0, 1000), 0.5f).SetEase(Ease.InBack).OnComplete(() =>
        {
            Static.Instance.gameScene.EndGame();

            Close();

            DGSingleton<Indicator>.Instance.FadeScene("Stage");
        });

    }

    public override void Close()
    {
        rtPopup.DOAnchorPos(new Vector2(0, 1000), 0.5f).SetEase(Ease.InBack).OnComplete(() =>
        {
            base.Close();
        });
    }

    public override void OnBackButtonPressed()
    {

    }
}
