/*
 * Plays sound effects through one shared AudioSource. Reading Instance creates a persistent
 * "SoundSingleton" object with its own AudioSource when none is set; a manager placed in a scene
 * adopts itself in Start if no instance exists yet and otherwise destroys its own object. Clips
 * named by string are loaded from Resources once and kept in a static cache that outlives scene
 * loads.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundEffectManager : MonoBehaviour {
    public AudioSource Source;
    private static SoundEffectManager _inst;
    public static SoundEffectManager Instance {
        get {
            if (!_inst) {
                GameObject SoundSingleton = new GameObject("SoundSingleton");
                DontDestroyOnLoad(SoundSingleton);
                _inst = SoundSingleton.AddComponent<SoundEffectManager>();
                _inst.Source = SoundSingleton.AddComponent<AudioSource>();
            }
            return _inst;
        }
        internal set {
            _inst = value;
        }
    }

    private static Dictionary<string, AudioClip> Cache = new Dictionary<string, AudioClip>();

    private void Start() {
        // Already the instance, as when it was created by the Instance getter.
        if (_inst == this) return;
        if (_inst) {
            Destroy(gameObject);
            return;
        } else {
            Instance = this;
        }

        if (!Source) {
            Source = gameObject.AddComponent<AudioSource>();
        }
    }

    public static void PlaySound(AudioClip clip) {
        Instance.Source.PlayOneShot(clip);
    }

    public static void PlaySound(AudioClip clip, float volumeScale) {
        Instance.Source.PlayOneShot(clip, volumeScale);
    }

    public static void PlaySound(string clipname) {
        if (!Cache.ContainsKey(clipname)) {
            // A name with no matching resource caches null, so the load is not retried.
            Cache[clipname] = Resources.Load<AudioClip>(clipname);
        }
        Instance.Source.PlayOneShot(Cache[clipname]);
    }

    public static void PlaySound(string clipname, float volumeScale) {
        if (!Cache.ContainsKey(clipname)) {
            Cache[clipname] = Resources.Load<AudioClip>(clipname);
        }
        Instance.Source.PlayOneShot(Cache[clipname], volumeScale);
    }

    public static void PlaySoundAtTime(AudioClip clip, float timeInSeconds) {
        // Unlike the one-shot overloads, this sets the source's main clip and seek position before
        // playing it.
        Instance.Source.clip = clip;
        Instance.Source.time = timeInSeconds;
        Instance.Source.Play();
    }

    public static void PlaySoundAtTime(string clipname, float timeInSeconds) {
        if (!Cache.ContainsKey(clipname)) {
            Cache[clipname] = Resources.Load<AudioClip>(clipname);
        }
        Instance.Source.clip = Cache[clipname];
        Instance.Source.time = timeInSeconds;
        Instance.Source.Play();
    }
}
