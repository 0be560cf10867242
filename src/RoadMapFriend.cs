/*
 * Clicking a friend entry scrolls the stage map to that friend's lastStage and then closes the
 * side view.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoadMapFriend : MonoBehaviour
{
    public DGPicture socialPicture;
    public int lastStage = 1;

    public void OnClick()
    {
        Static.Instance.stageScene.ScrollToStage(lastStage, false);
        Static.Instance.stageScene.CloseSideView();
    }
}
