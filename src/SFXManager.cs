using UnityEngine;

/// <summary>
/// Plays SoundPool's click, link and clear sounds while sound is on (the "is_sound_on" pref the
/// settings and GameData share, on by default).
/// </summary>
public class SFXManager : DGSingleton<SFXManager>
{
    public void PlayButtonEffect()
    {
        Play(SoundPool.Instance.clickSound);
    }

    /// <summary>
    /// index picks the link sound; it rises with the path length.
    /// </summary>
    public void PlayLinkEffect(int index)
    {
        AudioSource[] sounds = SoundPool.Instance.linkSounds;
        if (sounds != null && index >= 0 && index < sounds.Length)
        {
            Play(sounds[index]);
        }
    }

    public void PlayClearEffect()
    {
        Play(SoundPool.Instance.clearSound);
    }

    void Play(AudioSource sound)
    {
        if (sound != null && PlayerPrefs.GetInt("is_sound_on", 1) == 1)
        {
            sound.Play();
        }
    }
}
