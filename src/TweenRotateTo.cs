/*
 * A tween that turns the object from startRotate to endRotate, both Euler angles, in world or
 * local space. It follows rotationCurve when that curve has two or more keys and turns linearly
 * otherwise.
 */
using UnityEngine;

public class TweenRotateTo : Tween 
{
    public AnimationCurve rotationCurve;

    public Vector3 startRotate;

    public Vector3 endRotate;

    public bool IsLocal;

    private Vector3 originRotation;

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
        if(rotationCurve != null && rotationCurve.keys.Length > 1)
        {
            Vector3 rot = Vector3.zero;
            rot = (endRotate - startRotate) * rotationCurve.Evaluate(Mathf.Clamp(t, 0, 1));
            if(IsLocal)
            {
                transform.localRotation = Quaternion.Euler(startRotate + rot);
            }
            else
            {
                transform.rotation = Quaternion.Euler(startRotate + rot);
            }
        }
        else if(IsLocal)
            transform.localRotation = Quaternion.Euler(Vector3.Lerp(startRotate, endRotate, t));
        else
            transform.rotation = Quaternion.Euler(Vector3.Lerp(startRotate, endRotate, t));
    }
    #endregion
}
