/// <summary>
/// The game has no mute switch of its own: sounds count as muted when the saved sound-effects
/// volume (the settings slider) is at zero.
/// </summary>
public static class Mute
{
    public static bool IsMuted
    {
        get
        {
            AudioManager.getPrefVolumes();
            return AudioManager.currentSoundsVolumeLevel <= 0f;
        }
    }
}
