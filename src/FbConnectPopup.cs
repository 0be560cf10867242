/*
 * Popup that logs in through the Facebook SDK: Connect asks for read permissions and, on success,
 * logs the user id and fades to the Intro scene; Close and the back button play the close
 * animation.
 */
using System.Collections.Generic;
using Facebook.Unity;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FbConnectPopup : DGPopup 
{
    public Animator anim;
	
    //-------------------------------------------------
    static FacebookDelegate<ILoginResult> vn = null;
    public void OnClickClose()
    {
        anim.Play("Popup Close");
    }

    public void OnClickConnect()
    {
        List<string> perms = new List<string>
        {
            "public_profile,user_friends,email"
        };
        // A cancelled or failed login only logs a message, and the popup stays open.
        FB.LogInWithReadPermissions(perms, delegate (ILoginResult result)
        {
            if (!result.Cancelled && FB.IsLoggedIn)
            {
                Debug.Log("Facebook login success => " + AccessToken.CurrentAccessToken.UserId);
                DGSingleton<Indicator>.Instance.FadeScene("Intro");
            }
            else
            {
                Debug.Log("Facebook login failed");
            }
        });
    }
    //-------------------------------------------------
    
    public override void OnBackButtonPressed()
    {
        anim.Play("Popup Close");
    }
}
