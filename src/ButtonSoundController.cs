/*
 * Plays the button sound through one AudioSource, gated by the global sound switch, which is also
 * applied to the source at start.
 */
using UnityEngine;

public class ButtonSoundController : MonoInstance<ButtonSoundController>
{
    public AudioSource buttonAudio;

    private void Start()
    {
        buttonAudio.enabled = GlobalData.soundSwitch;
    }

    public void Play()
    {
        if (GlobalData.soundSwitch)
        {
            buttonAudio.Play();
        }
    }

    public void SetEnable(bool enable)
    {
        buttonAudio.enabled = enable;
    }
}
