using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A stage button on the map: its number, the stars earned, and a lock until the stage before it
/// is cleared. A tap on a playable one (its Button interactable) opens the start popup.
/// </summary>
public class UIStageButton : MonoBehaviour
{
    public Text txtStage;
    public Image[] stars;
    public GameObject lockObject;
    public int stage;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    /// <summary>
    /// stage is 1-based; a stage past the last one hides the button.
    /// </summary>
    public void SetStage(int stage)
    {
        this.stage = stage;
        gameObject.SetActive(stage <= Define.STAGE_MAX);
        txtStage.text = stage.ToString();

        int star = DataController.Instance.GetStageStar(stage);
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].gameObject.SetActive(i < star);
        }

        bool playable = stage <= DataController.Instance.GetLastClearedStage() + 1;
        lockObject.SetActive(!playable);
        GetComponent<Button>().interactable = playable;
    }

    void OnClick()
    {
        Static.Instance.stageScene.ShowStartPopup(stage);
    }
}
