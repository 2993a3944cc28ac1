using UnityEngine;
using BrateLin;

/// <summary>
/// Plays a clip by name: the BGM on its own source, every other sound on the sound source, both
/// through SoundManager so that its on/off settings rule them.
/// </summary>
public class AudioOnly : MonoBehaviour
{
    public AudioSource uBGMSource;
    public AudioSource uSoundSource;

    static AudioOnly _instance = null;

    void Awake()
    {
        _instance = this;
    }

    public static void play(string tName, bool tIsBGM = false, bool tIsLoop = false)
    {
        AudioClip tClip = ResourcesCache.AudioClip.loadAudioClip(tName);
        if (tIsBGM == true)
        {
            SoundManager.playBGM(tClip, _instance.uBGMSource);
        }
        else
        {
            SoundManager.play(tClip, _instance.uSoundSource, tIsLoop);
        }
    }
}
