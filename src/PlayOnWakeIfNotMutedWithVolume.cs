/*
 * When sound is not muted and the internet check passes, plays the attached clip once at the saved
 * sounds volume. The object is kept across scene loads and destroyed when the clip ends.
 */
using UnityEngine;


[RequireComponent(typeof(AudioSource))]
public class PlayOnWakeIfNotMutedWithVolume: MonoBehaviour
{
    protected void Awake()
    {
        if (Mute.IsMuted == false && BackEndConnectionController.CheckForInternet())
        {
            AudioSource source = GetComponent<AudioSource>();
            DontDestroyOnLoad(gameObject);

            AudioManager.getPrefVolumes();
            source.volume = AudioManager.currentSoundsVolumeLevel;
            source.PlayOneShot(source.clip);
            Destroy(gameObject, source.clip.length);
        }
    }
}
