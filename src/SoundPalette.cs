using System.Collections;
using UnityEngine;

/// <summary>
/// Menu music, sound effects and the song players. Each kind plays on its own child AudioSource.
/// volumeMultiplier scales music and songs, volumeSoundEffect the effects; both start from the
/// saved OPTION_MUSIC / OPTION_SOUND (1 when unset).
/// </summary>
public class SoundPalette : MoreMountains.Tools.Singleton<SoundPalette>
{
    public enum SOUND_EFFECT
    {
        CLICK,
        CROWNCLAPPING
    }

    [Header("Clips")]
    public AudioClip bgmClip;
    public AudioClip clickClip;
    public AudioClip crownClappingClip;

    public float volumeMultiplier = 1f;
    public float volumeSoundEffect = 1f;

    private AudioSource bgmSource;
    private AudioSource effectSource;
    private AudioSource songSource;

    protected override void Awake()
    {
        base.Awake();
        volumeMultiplier = PlayerPrefs.GetInt(GameConst.OPTION_MUSIC, 1);
        volumeSoundEffect = PlayerPrefs.GetInt(GameConst.OPTION_SOUND, 1);
        bgmSource = CreateSource("BGM");
        bgmSource.loop = true;
        effectSource = CreateSource("SoundEffect");
        songSource = CreateSource("Song");
    }

    private AudioSource CreateSource(string sourceName)
    {
        GameObject go = new GameObject(sourceName);
        go.transform.SetParent(transform);
        AudioSource source = go.AddComponent<AudioSource>();
        source.playOnAwake = false;
        return source;
    }

    public void PlayBGM()
    {
        StopCoroutine("FadeOutBGM");
        bgmSource.volume = volumeMultiplier;
        if (bgmSource.clip != bgmClip || !bgmSource.isPlaying)
        {
            bgmSource.clip = bgmClip;
            bgmSource.Play();
        }
    }

    /// <summary>
    /// With a fade time the music fades out over that many seconds before it stops.
    /// </summary>
    public void StopBGM(float fadeTime = 0f)
    {
        StopCoroutine("FadeOutBGM");
        if (fadeTime > 0f && bgmSource.isPlaying)
        {
            StartCoroutine("FadeOutBGM", fadeTime);
        }
        else
        {
            bgmSource.Stop();
        }
    }

    private IEnumerator FadeOutBGM(float fadeTime)
    {
        float startVolume = bgmSource.volume;
        float time = 0f;
        while (time < fadeTime)
        {
            time += Time.deltaTime;
            bgmSource.volume = startVolume * (1f - Mathf.Clamp01(time / fadeTime));
            yield return null;
        }
        bgmSource.Stop();
    }

    public void EnableVolumeBGM()
    {
        bgmSource.volume = volumeMultiplier;
        songSource.volume = volumeMultiplier;
    }

    public void DisableVolumeBGM()
    {
        bgmSource.volume = 0f;
        songSource.volume = 0f;
    }

    public void PlaySoundEffect(SOUND_EFFECT effect)
    {
        AudioClip clip = effect == SOUND_EFFECT.CROWNCLAPPING ? crownClappingClip : clickClip;
        if (clip == null || volumeSoundEffect <= 0f)
        {
            return;
        }
        effectSource.clip = clip;
        effectSource.volume = volumeSoundEffect;
        effectSource.Play();
    }

    /// <summary>
    /// Plays a song from the start at the position and returns the source it plays on, so the
    /// caller can read and seek its time and stop it. The volume is capped at 1.
    /// </summary>
    public AudioSource PlaySound(AudioClip clip, float volume, float pitch, Vector3 position)
    {
        songSource.transform.position = position;
        songSource.clip = clip;
        songSource.pitch = pitch;
        songSource.volume = Mathf.Clamp01(volume) * volumeMultiplier;
        songSource.time = 0f;
        songSource.Play();
        return songSource;
    }
}
