/*
 * A tween that moves the object by moveValue from where it was at Start, in world or local space.
 * The motion follows moveCurve when that curve has at least two keys and is linear otherwise.
 */
using UnityEngine;

public class TweenMove : Tween
{
    public AnimationCurve moveCurve;

    public Vector3 moveValue;
    
    public bool IsLocal;

    private Vector3 position;

    private Vector3 localPosition;

    #region Unity Calls

    public override void Start()
    {
        SetPath();
        base.Start();
    }
    #endregion

    #region Public Calls

    /// <summary>
    /// Call again to make the current position the origin for later runs.
    /// </summary>
    public void SetPath()
    {
        position = transform.position;
        localPosition = transform.localPosition;
    }

    public override void Apply(float percentage)
    {
        float t = Mathf.Lerp(0, 1, percentage);
        if(moveCurve != null && moveCurve.keys.Length > 1)
        {
            Vector3 pos = Vector3.zero;
            // Curve values outside 0 to 1 leave the object short of moveValue or carry it past.
            pos = moveValue * moveCurve.Evaluate(Mathf.Clamp(t, 0, 1));
            if(IsLocal)
            {
                transform.localPosition = localPosition + pos;
            }
            else
            {
                transform.position = position + pos;
            }
        }
        else
        {
            if(IsLocal)
            {
                Vector3 pos = transform.localPosition;
                // In linear mode, axes that moveValue leaves at zero take their origin from the
                // current position on every Apply, so motion on those axes from elsewhere is kept.
                // For example, with moveValue (0, 2, 0) at t 0.5, y is origin y plus 1 and x and z
                // stay where they are.
                if(moveValue.x == 0)
                {
                    localPosition = new Vector3(pos.x, localPosition.y, localPosition.z);
                }
                if(moveValue.y == 0)
                {
                    localPosition = new Vector3(localPosition.x, pos.y, localPosition.z);
                }
                if(moveValue.z == 0)
                {
                    localPosition = new Vector3(localPosition.x, localPosition.y, pos.z);
                }

                transform.localPosition = localPosition + Vector3.Lerp(Vector3.zero, moveValue, Mathf.Clamp(t, 0, 1));
            }
            else
            {
                Vector3 pos = transform.position;
                if(moveValue.x == 0)
                {
                    position = new Vector3(pos.x, position.y, position.z);
                }
                if(moveValue.y == 0)
                {
                    position = new Vector3(position.x, pos.y, position.z);
                }
                if(moveValue.z == 0)
                {
                    position = new Vector3(position.x, position.y, pos.z);
                }
                transform.position = position + Vector3.Lerp(Vector3.zero, moveValue, Mathf.Clamp(t, 0, 1));
            }
        }
    }
    #endregion
}
