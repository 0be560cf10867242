using UnityEngine;

/// <summary>
/// Plays SoundPool's click, link and clear sounds while GameData.IsSoundFxOn.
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
        Play(SoundPool.Instance.linkSounds[index]);
    }

    public void PlayClearEffect()
    {
        Play(SoundPool.Instance.clearSound);
    }

    void Play(AudioSource sound)
    {
        if (DGSingleton<GameData>.Instance.IsSoundFxOn)
        {
            sound.Play();
        }
    }
}
