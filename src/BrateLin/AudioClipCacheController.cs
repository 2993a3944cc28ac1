/*
 * Declares audio clip loading by path, and playback with optional looping and delay.
 */
using UnityEngine;

namespace BrateLin {
    public interface AudioClipCacheController {

        AudioClip loadAudioClip(string tPath);

        void play(string tPath, bool tLoop = false, float tDelay = 0, AudioSource tAudioSource = null);

    }
}
