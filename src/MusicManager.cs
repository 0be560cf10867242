/*
 * A thin wrapper around one AudioSource for background music.
 */
using UnityEngine;

public class MusicManager : DGSingleton<MusicManager>
{
    public AudioSource audioSource;

    public void Play()
    {
        // Skipping a source that is already playing keeps repeated Play calls from restarting the
        // track.
        if (!audioSource.isPlaying)
        {
            audioSource.Play();
        }
    }

    public void Stop()
    {
        audioSource.Stop();
    }

    public void Pause()
    {
        audioSource.Pause();
    }

    public void Resume()
    {
        audioSource.UnPause();
    }

    public void SetVolumn(int value)
    {
        // Maps a 0–100 scale to 0–1; for example, 50 gives 0.5.
        audioSource.volume = value * 0.01f;
    }
}
