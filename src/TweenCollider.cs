/*
 * Plays a tween when this object is hit. An unfinished tween is started or resumed, and a finished
 * one is replayed from the start. Further hits are ignored until the tween's time plus 0.1 seconds
 * has passed.
 */
using UnityEngine;

public class TweenCollider : MonoBehaviour
{
    public Tween tweenTarget;

    private bool isTween;

    #region Unity Calls

    public void OnCollisionEnter(Collision col)
    {
        if(!isTween)
        {
            if(tweenTarget != null)
            {
                if(!tweenTarget.IsComplete())
                {
                    tweenTarget.TweenStart();
                }
                else
                {
                    tweenTarget.TweenReset();
                }
                isTween = true;
                Invoke("TweenCancel", tweenTarget.time + 0.1f);
            }
        }
    }
    #endregion

    #region Public Calls

    public void TweenCancel()
    {
        isTween = false;
    }
    #endregion
}
