/*
 * Sets up one theme card on the road map. Awake places and tilts the connector line and point
 * according to the theme number's parity. Start locks the card behind a blind and totals the stars
 * earned over the theme's stage range. Clicking scrolls to the theme's first stage. Up to five
 * friend portraits are parented to the line and stacked vertically.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class RoadMapTheme : MonoBehaviour
{
    public int themeNumber;
    public Text txtStarCount;
    public Image imgBlind;
    public Image imgLine;
    public Image imgPoint;

    private List<RectTransform> portraitList = new List<RectTransform>();

    // Use this for initialization
    void Awake()
    {
        // Even themes sit at x -235 with the line turned 343.2 degrees (that is, -16.8), and odd
        // themes sit at x -164 turned 16.8 degrees, so successive lines slope in mirrored
        // directions.
        if (themeNumber % 2 == 0)
        {
            imgLine.rectTransform.anchoredPosition = new Vector2(-235, 0);
            imgLine.rectTransform.localRotation = Quaternion.Euler(new Vector3(0, 0, 343.2f));

            imgPoint.rectTransform.anchoredPosition = new Vector2(-235, 0);
        }
        else
        {
            imgLine.rectTransform.anchoredPosition = new Vector2(-164, 0);
            imgLine.rectTransform.localRotation = Quaternion.Euler(new Vector3(0, 0, 16.8f));

            imgPoint.rectTransform.anchoredPosition = new Vector2(-164, 0);
        }
    }

    void Start()
    {
        // Children already on the line at Start get an identity world rotation, which cancels the
        // tilt Awake applied.
        for (int i = 0; i < imgLine.transform.childCount; i++)
        {
            imgLine.transform.GetChild(i).rotation = Quaternion.identity;
        }

        // The blind is shown while the next playable stage is still below the theme's first stage.
        // With 30 stages per theme, theme 3 stays blinded until 60 stages are cleared.
        if (DataController.Instance.GetLastClearedStage() + 1 <= ((themeNumber - 1) * Define.STAGE_PER_THEME))
        {
            imgBlind.gameObject.SetActive(true);
        }

        int earnedStars = 0;
        // With 30 stages per theme, theme 2 sums the stars of stages 31 through 60, and the label
        // reads out of 90.
        for (int i = (themeNumber - 1) * Define.STAGE_PER_THEME; i < ((themeNumber - 1) * Define.STAGE_PER_THEME) + Define.STAGE_PER_THEME; ++i)
        {
            earnedStars += DataController.Instance.GetStageStar(i + 1);
        }
        txtStarCount.text = string.Format("{0} of {1}", earnedStars, Define.STAGE_PER_THEME * 3);
    }

    public void OnClickTheme()
    {
        // The first stage of theme n is (n-1)*STAGE_PER_THEME+1, so theme 3 with 30 stages per
        // theme scrolls to stage 61.
        Static.Instance.stageScene.ScrollToStage(((themeNumber - 1) * Define.STAGE_PER_THEME) + 1, false);
        Static.Instance.stageScene.CloseSideView();
    }

    public void AddPortrait(RectTransform portrait)
    {
        // A sixth or later portrait is neither parented nor stored, but the layout loop still runs
        // over the stored ones.
        if (portraitList.Count < 5)
        {
            portrait.SetParent(imgLine.transform);
            portraitList.Add(portrait);
        }

        for (int i = 0; i < portraitList.Count; i++)
        {
            // Slots step 45 units from y=-90, so five portraits land at -90, -45, 0, 45 and 90.
            portraitList[i].anchoredPosition = new Vector3(0, 45*i-90, 0);
        }
    }
}
