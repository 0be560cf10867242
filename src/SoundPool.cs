/*
 * Holds the game's audio sources behind a lazily found or created singleton, which is kept across
 * scene loads once its Start has run.
 */
using UnityEngine;

public class SoundPool : MonoBehaviour {
    
	public AudioSource[] linkSounds;
	public AudioSource clickSound;
	public AudioSource clearSound;
	public AudioSource backgroundMusic;

	private static SoundPool _instance;
	public static bool IsInit() {
		return _instance == null ? false : true;
	}

	public static SoundPool Instance {
		get {
			// On first access it uses a SoundPool already in the scene, or else creates a bare one
			// whose audio fields are all unassigned.
			if (!_instance) {
				// check if an instance already exists
				_instance = FindObjectOfType (typeof(SoundPool)) as SoundPool;

				if (!_instance)  // create one.
					_instance = new GameObject ("SoundPool").AddComponent (typeof(SoundPool)) as SoundPool;
			}

			return _instance;
		}
	}
	
	void Start () {
        // Persistence is set in Start, so an instance only survives scene loads after it has been
        // started.
        DontDestroyOnLoad (gameObject);
	}
}
