/*
 * A tween that moves the object between two fixed positions, startPosition and endPosition, in
 * world or local space. It follows moveCurve when that curve has at least two keys and moves
 * linearly otherwise.
 */
using UnityEngine;

public class TweenMoveTo : Tween
{
    public AnimationCurve moveCurve;

    public Vector3 startPosition;

    public Vector3 endPosition;

    public bool IsLocal;

    #region Unity Calls

    public override void Start()
    {

        base.Start();
    }
    #endregion

    #region Public Calls

    public override void Apply(float percentage)
    {
        float t = Mathf.Lerp(0, 1, percentage);
        if(moveCurve != null && moveCurve.keys.Length > 1)
        {
            Vector3 pos = Vector3.zero;
            // The curve scales the whole start-to-end offset, so a value of 1 lands on endPosition
            // and values above 1 overshoot it.
            pos = (endPosition - startPosition) * moveCurve.Evaluate(Mathf.Clamp(t, 0, 1));
            if(IsLocal)
            {
                transform.localPosition = startPosition + pos;
            }
            else
            {
                transform.position = startPosition + pos;
            }
        }
        else
        {
            if(IsLocal)
                transform.localPosition = Vector3.Lerp(startPosition, endPosition, Mathf.Clamp(t, 0, 1));
            else
                transform.position = Vector3.Lerp(startPosition, endPosition, Mathf.Clamp(t, 0, 1));
        }
    }
    #endregion

}
