/*
 * When Get is pressed, this grants three hints, refreshes the stage scene's count if one is open,
 * saves the UTC claim time in ticks and closes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DailyBonusPopup : DGPopup
{
    public Animator anim;
    public Button btnGet;

    public void OnClickGet()
    {
        // The button is disabled first so a second press cannot add more hints.
        btnGet.enabled = false;

        DGSingleton<GameData>.Instance.HintCount += 3;

        if (Static.Instance.stageScene != null)
        {
            Static.Instance.stageScene.UpdateHintCount();
        }

        PlayerPrefs.SetString("daily_bonus_time", DateTime.UtcNow.Ticks.ToString());

        anim.Play("Popup Close");
    }

    /// <summary>
    /// The back button is ignored.
    /// </summary>
    public override void OnBackButtonPressed()
    {
        
    }
}
