/*
 * A tween that grows localScale from its value at Start by up to scaleValue. It follows scaleCurve
 * when that curve has two or more keys and scales linearly otherwise.
 */
using UnityEngine;

public class TweenScale : Tween 
{
    public AnimationCurve scaleCurve;

    public Vector3 scaleValue;

    private Vector3 originScale;

    #region Unity Calls

    public override void Start()
    {
        SetScale();
        base.Start();
    }

    #endregion

    #region Public Calls

    public void SetScale()
    {
        // Call again to make the current scale the base for later runs.
        originScale = transform.localScale;
    }

    public override void Apply(float percentage)
    {
        float t = Mathf.Lerp(0, 1, percentage);
        if(scaleCurve != null && scaleCurve.keys.Length > 1)
        {
            Vector3 scale = Vector3.zero;
            scale = scaleValue * scaleCurve.Evaluate(Mathf.Clamp(t, 0, 1));
            transform.localScale = originScale + scale;
        }
        else
        {
            transform.localScale = originScale + Vector3.Lerp(Vector3.zero, scaleValue, t);
        }
    }
    #endregion
}
