/*
 * Keeps per-run game state in public fields. Settings, the hint count and the ads-free flag are
 * stored in PlayerPrefs through properties, so every read goes to PlayerPrefs rather than to a
 * cached value.
 */
using UnityEngine;


public class GameData : DGSingleton<GameData>
{
    public bool isGameFinish = false;
    public int flowCount = 0;
    public int moveCount = 0;
    public float playtime = 0.0f;
    public bool isRecordingTime = false;

    public bool IsBgmOn
    {
        get
        {
            // The default is 1, so music is on until the player turns it off; the sound property
            // follows the same rule.
            return (PlayerPrefs.GetInt("is_music_on", 1) == 1);
        }
        set
        {
            if (value == true)
            {
                PlayerPrefs.SetInt("is_music_on", 1);
            }
            else
            {
                PlayerPrefs.SetInt("is_music_on", 0);
            }
        }
    }

    public bool IsSoundFxOn
    {
        get
        {
            return (PlayerPrefs.GetInt("is_sound_on", 1) == 1);
        }
        set
        {
            if (value == true)
            {
                PlayerPrefs.SetInt("is_sound_on", 1);
            }
            else
            {
                PlayerPrefs.SetInt("is_sound_on", 0);
            }
        }
    }



    public int HintCount
    {
        set
        {
            // Saved right away so hint changes persist at once; a fresh install reads 10.
            PlayerPrefs.SetInt("hint", value);
            PlayerPrefs.Save();
        }
        get
        {
            return PlayerPrefs.GetInt("hint", 10);
        }
    }

    public bool IsAdsFree
    {
        set
        {
            if (value == true)
            {
                PlayerPrefs.SetInt("is_no_ads", 1);
                // Turning ads off also removes any banner immediately.
                DGSingleton<AdsManager>.Instance.DestroyBanner();
            }
            else
            {
                PlayerPrefs.SetInt("is_no_ads", 18);
            }
            PlayerPrefs.Save();
        }
        get
        {
            // Only a stored 1 counts as ads-free; any other value, including the one the false
            // branch writes, reads as false.
            return PlayerPrefs.GetInt("is_no_ads", 0) == 1;
        }
    }

 

    public override void Awake()
    {
        base.Awake();



    }



}
