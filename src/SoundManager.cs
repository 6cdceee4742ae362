/*
 * Plays music on one AudioSource made in Awake, and each sound effect on a new AudioSource added
 * to the same GameObject. The music volume applies at once, while the sound volume applies only to
 * effects started afterwards. A coroutine stops and destroys non-looping effects; looping ones
 * stay until the caller passes the returned source to RemoveSound.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the background music and the sound effects, each effect on its own AudioSource.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;
    public float musicVolume = 1;
    public float soundVolume = 1;
    private AudioSource m_bgm;

    void Awake()
    {
        instance = this;
        m_bgm = gameObject.AddComponent<AudioSource>();
    }

    /// <summary>
    /// A looping sound plays until RemoveSound; any other is removed once played.
    /// </summary>
    public AudioSource PlaySound(string path, bool loop = false)
    {
        AudioSource source = gameObject.AddComponent<AudioSource>();
        source.clip = Resources.Load<AudioClip>(path);
        source.loop = loop;
        source.volume = soundVolume;
        source.Play();
        if (!loop)
        {
            StartCoroutine(RemoveAfterPlay(source));
        }
        return source;
    }

    IEnumerator RemoveAfterPlay(AudioSource source)
    {
        yield return new WaitForSeconds(1);
        RemoveSound(source);
    }

    public void PlayDelayedSound(string path, bool loop = false, float delay = 0)
    {
        // This returns nothing, so a caller cannot pass a looping sound started this way to
        // RemoveSound.
        StartCoroutine(DelayedSound(path, loop, delay));
    }

    IEnumerator DelayedSound(string path, bool loop, float delay)
    {
        yield return new WaitForSeconds(delay);
        PlaySound(path, loop);
    }

    public void RemoveSound(AudioSource source)
    {
        // A destroyed source compares equal to null in Unity, so removing the same source twice
        // does nothing.
        if (source != null)
        {
            source.Stop();
            Destroy(source);
        }
    }

    public void PlayBGM(string path, bool loop)
    {
        m_bgm.clip = Resources.Load<AudioClip>(path);
        m_bgm.loop = loop;
        m_bgm.volume = musicVolume;
        m_bgm.Play();
    }

    public void SetMusicVolume(float value)
    {
        musicVolume = value;
        m_bgm.volume = value;
    }

    public void SetSoundVolume(float value)
    {
        soundVolume = value;
    }
}
