using UnityEngine;
using ValdaRix.Singletons;

/// <summary>
/// Plays the sound effects and the looping background music from Resources/SoundEffects, at the
/// volumes of the settings sliders, which persist in PlayerPrefs.
/// </summary>
public class AudioManager : CodeGeneratedSingleton
{
    private const string MUSIC_VOLUME_KEY = "MusicVolume";
    private const string SOUND_EFFECT_VOLUME_KEY = "SoundEffectVolume";

    public static float currentMusicVolumeLevel = 1f;
    /// <summary>
    /// The sound slider goes up to 0.5, which is also the default.
    /// </summary>
    public static float currentSoundsVolumeLevel = 0.5f;

    private AudioSource musicSource;
    private AudioSource effectsSource;

    public static AudioManager Instance
    {
        get { return UnitySingleton.GetSynchronousCodeGeneratedInstance<AudioManager>(); }
    }

    /// <summary>
    /// Kept across scenes so the music goes on while the screens change.
    /// </summary>
    protected override bool DontDestroySingleton
    {
        get { return true; }
    }

    protected override void InitAfterRegisteringAsSingleInstance()
    {
        base.InitAfterRegisteringAsSingleInstance();
        getPrefVolumes();
        musicSource = gameObject.AddComponent<AudioSource>();
        musicSource.loop = true;
        musicSource.volume = currentMusicVolumeLevel;
        effectsSource = gameObject.AddComponent<AudioSource>();
    }

    public static void PlayEffect(string soundName)
    {
        var clip = LoadClip(soundName);
        if (clip)
        {
            Instance.effectsSource.volume = currentSoundsVolumeLevel;
            Instance.effectsSource.PlayOneShot(clip);
        }
    }

    /// <summary>
    /// The track that is already playing goes on without restarting.
    /// </summary>
    public static void PlayBackgroundMusic(string musicName)
    {
        var clip = LoadClip(musicName);
        var source = Instance.musicSource;
        if (clip && source.clip != clip)
        {
            source.clip = clip;
            source.volume = currentMusicVolumeLevel;
            source.Play();
        }
    }

    public static void getPrefVolumes()
    {
        currentMusicVolumeLevel = PlayerPrefs.GetFloat(MUSIC_VOLUME_KEY, 1f);
        currentSoundsVolumeLevel = PlayerPrefs.GetFloat(SOUND_EFFECT_VOLUME_KEY, 0.5f);
    }

    public void SavePrefVolumes()
    {
        PlayerPrefs.SetFloat(MUSIC_VOLUME_KEY, currentMusicVolumeLevel);
        PlayerPrefs.SetFloat(SOUND_EFFECT_VOLUME_KEY, currentSoundsVolumeLevel);
    }

    public float getMusicVolume()
    {
        return currentMusicVolumeLevel;
    }

    public float getSoundEffectVolume()
    {
        return currentSoundsVolumeLevel;
    }

    public void setMusicVolume(float volume)
    {
        currentMusicVolumeLevel = volume;
        musicSource.volume = volume;
    }

    public void setSoundEffectVolume(float volume)
    {
        currentSoundsVolumeLevel = volume;
    }

    private static AudioClip LoadClip(string clipName)
    {
        var clip = Resources.Load<AudioClip>(HardcodedStrings.ResourcesFolders.SoundEffects + "/" + clipName);
        if (!clip) Debug.LogWarning("Sound not found: " + clipName);
        return clip;
    }
}
