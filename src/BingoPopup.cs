/*
 * A popup whose play button opens Define.BingoUrl through the system URL handler; close and back
 * both play the close animation.
 */
using DG.Tweening;
using UnityEngine;

public class BingoPopup : DGPopup
{
    public Animator anim;

    public void OnClickPlay()
    {
        Application.OpenURL(Define.BingoUrl);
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
