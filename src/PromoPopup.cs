/*
 * Popup with no action of its own: Close and the back button both play the same close animation.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PromoPopup : DGPopup
{
    public Animator anim;
	
    //-------------------------------------------------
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
