/*
 * A tween that carries the object along a Catmull-Rom spline through nodes. SetPath pads the nodes
 * with end control points into path and places the object at path[0]. Apply maps the tween
 * percentage across the spline and can turn the object to face a little way ahead.
 */
using UnityEngine;

public class TweenMovePath : Tween
{
    public Vector3[] nodes;

    private Vector3[] path;

    public bool IsDebug;

    public Color gizmoColor = Color.white;

    public bool lookForward;

    private Vector3 originPosition;

    #region Unity Calls

    public override void Start()
    {
        SetPath();
        base.Start();
    }
    #endregion

    #region Public Calls

    public Vector3[] GetPath
    {
        get
        {
            return path;
        }
    }

    public void SetPath()
    {
        // nodes must hold at least two points before Start, since the padding and the section
        // lookup index past the first one.
        if(nodes != null)
            path = PathControlPointGenerator(nodes);
        transform.position = path[0];
        originPosition = transform.position;
    }

    public override void Apply(float percentage)
    {
        float t = Mathf.Lerp(0, 1, percentage);
        transform.position = Interp(path, Mathf.Clamp(t,0,1));
        if(lookForward)
        {
            transform.LookAt(Interp(path, Mathf.Clamp(t + 0.01f, 0, 1)));
        }
    }
    #endregion

    #region Private Calls

    private Vector3[] PathControlPointGenerator(Vector3[] node)
    {
        Vector3[] vector3s = node;
        Vector3[] arrvector;
        int SmoothAmount = 2;
        arrvector = new Vector3[vector3s.Length + SmoothAmount];
        System.Array.Copy(vector3s, 0, arrvector, 1, vector3s.Length);
        // Each end gets a phantom point mirrored through its neighbour; nodes at 0 and 1 on x give
        // a leading point at -1.
        arrvector[0] = arrvector[1] + (arrvector[1] - arrvector[2]);
        arrvector[arrvector.Length - 1] = arrvector[arrvector.Length - 2] + (arrvector[arrvector.Length - 2] - arrvector[arrvector.Length - 3]);
        //is this a closed, continuous loop? yes? well then so let's make a continuous Catmull-Rom spline!
        if (arrvector[1] == arrvector[arrvector.Length - 2])
        {
            // When the path closes on itself, the phantom ends wrap to the second-to-last and
            // second nodes so the curve joins smoothly.
            Vector3[] tmpLoopSpline = new Vector3[arrvector.Length];
            System.Array.Copy(arrvector, tmpLoopSpline, arrvector.Length);
            tmpLoopSpline[0] = tmpLoopSpline[tmpLoopSpline.Length - 3];
            tmpLoopSpline[tmpLoopSpline.Length - 1] = tmpLoopSpline[2];
            arrvector = new Vector3[tmpLoopSpline.Length];
            System.Array.Copy(tmpLoopSpline, arrvector, tmpLoopSpline.Length);
        }
        return (arrvector);
    }

    private Vector3 Interp(Vector3[] pts, float t)
    {
        int numSections = pts.Length - 3;
        // With nodes.Length - 1 sections, t picks a section and u the position inside it. For
        // example, 4 nodes and t 0.5 give section 1 at u 0.5, halfway from nodes[1] to nodes[2].
        // The Min keeps t 1 in the last section at u 1.
        int currPt = Mathf.Min(Mathf.FloorToInt(t * numSections), numSections - 1);
        float u = t * numSections - currPt;
        Vector3 a = pts[currPt];
        Vector3 b = pts[currPt + 1];
        Vector3 c = pts[currPt + 2];
        Vector3 d = pts[currPt + 3];
        return .5f * (
                  (-a + 3f * b - 3f * c + d) * (u * u * u)
                  + (2f * a - 5f * b + 4f * c - d) * (u * u)
                  + (-a + c) * u
                  + 2f * b
              );
    }
    #endregion
}
