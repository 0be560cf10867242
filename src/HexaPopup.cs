/*
 * Popup offering a link: Play opens the URL in Define.HexaUrl, and Close and the back button both
 * play the close animation.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HexaPopup : DGPopup
{
    public Animator anim;
    
    //-------------------------------------------------
    public void OnClickPlay()
    {
        Application.OpenURL(Define.HexaUrl);
    }
    
    public void OnClickClose()
    {
        anim.Play("Popup Close");
    }

    //-------------------------------------------------

    public override void OnBackButtonPressed()
    {
        anim.Play("Popup Close");
    }
}
