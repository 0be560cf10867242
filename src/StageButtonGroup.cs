/*
 * Builds one theme's worth of stage buttons at positions taken from StageButtonPosition.
 * SetGroupIndex slides the group sideways and renumbers its buttons, so one group can show any
 * theme.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageButtonGroup : MonoBehaviour
{
    public GameObject pfButton;
    public List<UIStageButton> buttons;
    public StageButtonPosition buttonPosition;

    private int positionIndex = -1;

    void Awake()
    {
        // newPos must hold at least STAGE_PER_THEME entries, and the new buttons are appended to
        // whatever the inspector list already contains.
        for (int i = 0; i < Define.STAGE_PER_THEME; i++)
        {
            GameObject go = GameObject.Instantiate(pfButton);

            RectTransform rte = go.GetComponent<RectTransform>();
            rte.SetParent(this.transform, false);
            rte.anchoredPosition = buttonPosition.newPos[i];

            buttons.Add(go.GetComponent<UIStageButton>());
        }
    }

    public void SetGroupIndex(int index)
    {
        // Calling again with the same index changes nothing; the initial -1 makes sure the first
        // call always applies.
        if (positionIndex != index)
        {
            positionIndex = index;

            // Groups are spaced 1750 units apart, so index 2 sits at x 3500 and, with 30 stages
            // per theme, shows stages 61 through 90.
            this.transform.localPosition = new Vector3(positionIndex * 1750, 0);

            for (int i = 0; i < buttons.Count; ++i)
            {
                buttons[i].SetStage(positionIndex * Define.STAGE_PER_THEME + (i + 1));
            }
        }
    }
}
