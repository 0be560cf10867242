using System;
using UnityEngine;

/// <summary>
/// Follows the phone's orientation: keeps the last one seen and tells the scene when it changes.
/// </summary>
public class AutoScreenOrientation : MonoBehaviour
{
    public ScreenOrientation lastOrientation;

    public event Action<ScreenOrientation> orientationChanged;

    void Awake()
    {
        lastOrientation = Screen.orientation;
    }

    void Update()
    {
        if (Screen.orientation != lastOrientation)
        {
            lastOrientation = Screen.orientation;
            if (orientationChanged != null)
            {
                orientationChanged(lastOrientation);
            }
        }
    }
}
