/*
 * On Start, plays the name of the music enum value chosen in the inspector as background music.
 */
using UnityEngine;

public class MusicControl : MonoBehaviour {

    public HardcodedStrings.Music music;
    void Start()
    {
        AudioManager.PlayBackgroundMusic(music.ToString());
    }
}
