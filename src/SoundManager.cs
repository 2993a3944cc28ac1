/*
 * Central static audio control: sources are registered here for looping sound or background music,
 * and two flags in the UserData JSON decide whether they actually play. Awake loads UserData and
 * stores this component in _instance, which every static query and setter reads, so none of them
 * can be used before an instance has awoken. Each toggle flips its stored flag, starts or stops
 * the tracked sources only when the state really changes, and writes UserData back to disk.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class SoundManager : MonoBehaviour
{
    static private SoundManager _instance = null;
    static private AudioSource _bgmAudio = null;
    /// <summary>
    /// Looping sources registered by play; the sound toggle restarts or stops exactly these, so a
    /// source stays listed until it is passed to stop.
    /// </summary>
    static private List<AudioSource> _loopingAudios = new List<AudioSource>();
    
    private CVJson _userData;
    // Use this for initialization
    void Awake()
    {
        _userData = DataController.loadFileToJson("UserData", true, true, true);
        _instance = this;
    }
    
    public static void play(AudioClip tClip, AudioSource tSource, bool tIsLoop )
    {
        tSource.clip = tClip;
        tSource.loop = tIsLoop;
        if (isOnSound() == true)
        {        
            tSource.Play();
        }

        // Non-looping clips are not tracked, so turning sound back on does not replay a one-shot
        // that was skipped while muted.
        if (tIsLoop == true && _loopingAudios.Contains(tSource) == false)
        {
            _loopingAudios.Add(tSource);
        }
    }

    public static void playBGM(AudioClip tClip, AudioSource tSource)
    {
        tSource.clip = tClip;
        tSource.loop = true;

        // Only one background source is kept: the previous one is stopped before being replaced,
        // even when the same source is passed again.
        if (_bgmAudio != null)
        {
            _bgmAudio.Stop();
            _bgmAudio = null;
        }

        _bgmAudio = tSource;

        if (isOnBGM() == true)
        {
            tSource.Play();
        }
        
    }
    

    public static void stop(AudioSource tSource)
    {
        if (tSource.isPlaying == true)
        {
            tSource.Stop();
        }

        _loopingAudios.Remove(tSource);
    }

    public static bool isOnSound()
    {
        // The stored flag records "off", so the result is its negation.
        return _instance._userData[CET.kIsOffSound].ToBool == false;
    }
    public static bool isOnBGM()
    {
        return _instance._userData[CET.kIsOffBGM].ToBool == false;
    }

    public static void setEnableSound(bool tOn)
    {
        bool t_originIsOn = isOnSound();

        _instance._userData[CET.kIsOffSound].ToBool = (tOn == true ? false : true);        

        if (t_originIsOn == false && tOn == true)
        {
            for (int i = 0; i < _loopingAudios.Count; ++i)
            {
                _loopingAudios[i].Play();
            }

        }
        else if (t_originIsOn == true && tOn == false)
        {
            for (int i = 0; i < _loopingAudios.Count; ++i)
            {
                _loopingAudios[i].Stop();
            }
        }

        DataController.saveJsonToFile(_instance._userData, "UserData", false);
    }


    public static void setEnableBGM(bool tOn)
    {
        bool t_originIsOn = isOnBGM();

        _instance._userData[CET.kIsOffBGM].ToBool = (tOn == true ? false : true);

        if (_bgmAudio != null)
        {
            if (t_originIsOn == false && tOn == true)
            {
                _bgmAudio.Play();   
            }
            else if (t_originIsOn == true && tOn == false)
            {
                _bgmAudio.Stop();
            }
        }

        DataController.saveJsonToFile(_instance._userData, "UserData", false);
    }
}
