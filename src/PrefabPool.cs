/*
 * A singleton that holds prefab references as public fields to be assigned in the Inspector. It
 * has no logic and only gathers in-game object, tutorial, particle, popup and theme prefabs in one
 * shared place.
 */
using UnityEngine;

public class PrefabPool : DGSingleton<PrefabPool>
{
    //In Game
    public GameObject PREFAB_GAME_BOARD;
    public GameObject PREFAB_GAME_CELL;
    public GameObject PREFAB_GAME_WARNING;
    public GameObject PREFAB_GAME_DIA;

    public GameObject PREFAB_TUTORIAL_1;
    public GameObject PREFAB_TUTORIAL_2;

    public GameObject PREFAB_PARTICLE_LINKED;
    public GameObject PREFAB_PARTICLE_HINT_START;
    public GameObject PREFAB_PARTICLE_HINT_TWINCLE;
    public GameObject PREFAB_PARTICLE_HINT;

    //Popup
    public GameObject PREFAB_POPUP_QUIT;
    public GameObject PREFAB_POPUP_GAME_START;
    public GameObject PREFAB_POPUP_GAME_SUCCESS;

    /// <summary>
    /// The blackhole start and success popups are separate fields from the regular start and
    /// success popups.
    /// </summary>
    public GameObject PREFAB_POPUP_BLACKHOLE_START;
    public GameObject PREFAB_POPUP_BLACKHOLE_SUCCESS;

    public GameObject PREFAB_POPUP_SETTING;
    public GameObject PREFAB_POPUP_SHOP;
    public GameObject PREFAB_POPUP_FB_CONNECT;
    public GameObject PREFAB_POPUP_RATING;

    public GameObject PREFAB_POPUP_DAILY_BONUS;
    public GameObject PREFAB_POPUP_SOCIAL;

    public GameObject PREFAB_POPUP_PROMO_LIST;
    public GameObject PREFAB_POPUP_ADS_FREE;
    public GameObject PREFAB_POPUP_BINGO;
    public GameObject PREFAB_POPUP_HEXA;
    public GameObject PREFAB_BLACKHOLE_RANK_USER;

    /// <summary>
    /// An array, so any number of theme prefabs can be assigned in the Inspector.
    /// </summary>
    public GameObject[] PREFAB_THEMES;


}
