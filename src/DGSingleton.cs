using UnityEngine;

/// <summary>
/// Base of the game's one-of-a-kind components. Instance is the live T in the scene, or, when there
/// is none, a new object carrying a T that is kept across scene loads.
/// </summary>
public class DGSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
                if (_instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    _instance = go.AddComponent<T>();
                    DontDestroyOnLoad(go);
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// The first live one registers itself; subclasses call base.Awake() first.
    /// </summary>
    public virtual void Awake()
    {
        if (_instance == null)
        {
            _instance = this as T;
        }
    }
}
