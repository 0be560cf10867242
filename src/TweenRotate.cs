/*
 * A tween that adds rotationValue, in Euler degrees, to the rotation the object had at Start, in
 * world or local space. It follows rotationCurve when that curve has two or more keys and turns
 * linearly otherwise.
 */
using UnityEngine;

public class TweenRotate : Tween
{
    public AnimationCurve rotationCurve;

    public Vector3 rotationValue;

    public bool IsLocal;

    private Vector3 originRotation;

    #region Unity Calls

    public override void Start()
    {
        SetRotate();
        base.Start();
    }
    #endregion

    #region Public Calls

    public void SetRotate()
    {
        // The origin is read in the space IsLocal names at that moment, so call SetRotate again
        // after changing IsLocal.
        if(!IsLocal)
            originRotation = transform.rotation.eulerAngles;
        else
            originRotation = transform.localRotation.eulerAngles;
    }

    public override void Apply(float percentage)
    {
        float t = Mathf.Lerp(0, 1, percentage);
        if(rotationCurve != null && rotationCurve.keys.Length > 1)
        {
            Vector3 rot = Vector3.zero;
            rot = rotationValue * rotationCurve.Evaluate(Mathf.Clamp(t, 0, 1));
            if(IsLocal)
            {
                transform.localRotation = Quaternion.Euler(originRotation + rot);
            }
            else
            {
                transform.rotation = Quaternion.Euler(originRotation + rot);
            }
        }
        else
        {
            if(IsLocal)
                transform.localRotation = Quaternion.Euler(originRotation + Vector3.Lerp(Vector3.zero, rotationValue, t));
            else
                transform.rotation = Quaternion.Euler(originRotation + Vector3.Lerp(Vector3.zero, rotationValue, t));
        }
    }
    #endregion
}
