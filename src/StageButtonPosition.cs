/*
 * Stores the anchored positions that StageButtonGroup gives its buttons, one per stage slot, in
 * order.
 */
using UnityEngine;

public class StageButtonPosition : MonoBehaviour {
    public Vector2[] newPos;
}
