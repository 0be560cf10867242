/*
 * Base for time-driven animations. Each frame, Update moves a percentage from 0 toward 1, or down
 * toward 0 when reversed, and passes it to the virtual Apply that subclasses override. At an end
 * it snaps the percentage and fires CompleteAction. It then stops, restarts or flips direction
 * according to loopType. Other components drive it through the public start, pause, reset and
 * reverse calls.
 */
using UnityEngine;

public class Tween : MonoBehaviour
{
    public enum LoopType { None, Loop, Pingpong}

    public float time = 1;

    public LoopType loopType;

    public bool isAutoStart = true;

    public bool isAutoReset = true;

    public System.Action CompleteAction;

    public float waitTime;

    private float runningTime;

    private float percentage;

    private bool isStart;

    private bool isUpdate;

    private bool isReverse;

    private bool isComplete;

    public bool isRealTime;

    private float lastRealTime;

    #region Unity Calls

    /// <summary>
    /// Resets nothing until the tween has run once, so the first enable never touches the target
    /// before Start captures its origin.
    /// </summary>
    void OnEnable()
    {
        // Restarting the real-time clock here keeps time spent disabled out of a real-time run.
        lastRealTime = Time.realtimeSinceStartup;
        if(isAutoReset)
            TweenReset();
    }

    public virtual void Start()
    {
        if(isAutoStart)
            TweenStart();
    }

    void Update()
    {
        if(isUpdate)
        {
            if(!isReverse)
            {
                if(percentage < 1)
                    Change();
                else
                    Complete();
            }
            else
            {
                if(percentage > 0)
                    Change();
                else
                    Complete();
            }
        }
    }
    #endregion

    #region Private Calls
    
    private void UpdatePercentage()
    {
        // Real-time mode measures the gap since the last frame with realtimeSinceStartup, so it
        // ignores Time.timeScale; otherwise the scaled deltaTime is used.
        if(isRealTime)
        {
            runningTime += Time.realtimeSinceStartup - lastRealTime;
            lastRealTime = Time.realtimeSinceStartup;
        }
        else
        {
            runningTime += Time.deltaTime;
        }
        if(!isReverse)
            percentage = runningTime / time;
        else
            percentage = 1 - runningTime / time;
        
    }

    public virtual void Apply(float percent)
    {

    }

    private void Change()
    {
        if(!isStart)
            isStart = true;

        // Apply runs before the percentage advances, so the value that first reaches or passes an
        // end is applied by Complete. Subclasses pass it through Mathf.Lerp(0, 1, p), which clamps
        // it, so 1.03 becomes 1.
        Apply(percentage);
        UpdatePercentage();
    }

    private void Complete()
    {
        Apply(percentage);
        isUpdate = false;
        isComplete = true;
        // Snaps to the nearer end, so the first Apply after a ping-pong turn uses exactly 1 or 0.
        if(percentage > 0.5f)
            percentage = 1;
        else
            percentage = 0;
        isUpdate = false;
        if(CompleteAction != null)
            CompleteAction();
        Loop();
    }

    private void Loop()
    {
        switch(loopType)
        {
            case LoopType.None:
                isUpdate = false;
                break;
            case LoopType.Loop:
                percentage = 0;
                runningTime = 0;
                Apply(percentage);
                Invoke("TweenStart", waitTime);
                isComplete = false;
                break;
            case LoopType.Pingpong:
                isReverse = !isReverse;
                runningTime = 0;
                // Only the forward leg waits waitTime; the turn from forward to reverse starts at
                // once.
                if(!isReverse)
                    Invoke("TweenStart", waitTime);
                else
                    TweenStart();
                isComplete = false;
                break;
        }
    }
    #endregion

    #region Public Calls

    public void TweenStart()
    {
        isUpdate = true;
        // Resetting lastRealTime keeps a pause from counting toward real-time progress.
        lastRealTime = Time.realtimeSinceStartup;
    }

    public void TweenPause()
    {
        isUpdate = false;
    }

    public void TweenReset(bool force = false)
    {
        if(isStart || force)
        {
            if(!isStart)
                isStart = true;

            percentage = 0;
            runningTime = 0;
            lastRealTime = Time.realtimeSinceStartup;
            Apply(percentage);
            isUpdate = true;
            isComplete = false;
            isReverse = false;
        }
    }

    public void Reverse()
    {
        isReverse = true;
        // With runningTime at zero, the reverse run always counts down from 1 over the full time,
        // whatever percentage it was reversed at.
        runningTime = 0;
        lastRealTime = Time.realtimeSinceStartup;
        Apply(percentage);
        isComplete = false;
        if(!isUpdate)
            isUpdate = true;
    }

    public bool IsComplete()
    {
        // A looping tween never reports completion.
        if(loopType != LoopType.None)
        {
            return false;
        }
        
        return isComplete;
    }
    #endregion
}
