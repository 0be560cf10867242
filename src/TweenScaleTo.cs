/*
 * A tween that sets localScale between startScale and endScale, shaped by scaleCurve when that
 * curve has two or more keys and linear otherwise.
 */
using UnityEngine;

public class TweenScaleTo : Tween
{
    public AnimationCurve scaleCurve;

    public Vector3 startScale;

    public Vector3 endScale;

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
        if(scaleCurve != null && scaleCurve.keys.Length > 1)
        {
            Vector3 scale = Vector3.zero;
            // A curve value of 0 gives startScale, 1 gives endScale, and values past 1 overshoot.
            scale = (endScale - startScale) * scaleCurve.Evaluate(Mathf.Clamp(t, 0, 1));
            transform.localScale = startScale + scale;
        }
        else
        {
            transform.localScale = Vector3.Lerp(startScale, endScale, t);
        }
    }
    #endregion
}
