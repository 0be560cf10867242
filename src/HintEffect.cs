using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One hint trail on the board: the looping particle object, the cells of the solution line it
/// runs along, and the pair it shows.
/// </summary>
public class HintEffect
{
    public GameObject _effectObject;
    public List<Transform> _path;
    public int _pair;

    public HintEffect(GameObject effect, List<Transform> path, int pair)
    {
        _effectObject = effect;
        _path = path;
        _pair = pair;
    }
}
