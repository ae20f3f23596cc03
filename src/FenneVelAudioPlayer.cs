/*
 * Caches every asset under the Resources "Sounds" folder in Awake, in a dictionary keyed by asset
 * name, and plays a clip only when its name is found there. Short sounds go through
 * oneShotSoundsSource. One looping clip at a time goes through loopSoundSource, which
 * PlayLoopSound starts only when idle and StopLoopSound clears. Awake also sets the static
 * Instance that other scripts call through.
 */
using System.Collections.Generic;
using UnityEngine;

/// Проигрывание звуков (ТОЛЬКО ФОНОВЫХ)

[RequireComponent(typeof(AudioSource))]
public class FenneVelAudioPlayer : MonoBehaviour
{
    public static FenneVelAudioPlayer Instance;

    Dictionary<string, AudioClip> sounds = new Dictionary<string, AudioClip>();

    public AudioSource oneShotSoundsSource;
    public AudioSource loopSoundSource;

    public AudioSource[] sources;

    bool isSoundMuted;

    void Awake()
    {
        Instance = this;

        GetAllSounds();
    }

    void Start()
    {
    }

    void Update()
    {

    }

    void GetAllSounds()
    // Кэш
    {
        UnityEngine.Object[] _sounds = Resources.LoadAll("Sounds");

        if (_sounds.Length > 0)
        {
            foreach (AudioClip sound in _sounds)
            {
                // Dictionary.Add throws ArgumentException if two assets in the folder share a
                // name, so each name there must be unique.
                sounds.Add(sound.name, sound);
            }
        }
        else
        {
            Debug.LogWarning("Can't find sounds in dir _assets/Resources/Sounds_!");
        }
    }

    public void PlaySound(string clipName)
    {
        if (clipName.Length > 0)
        {
            if (sounds.ContainsKey(clipName))
            {
                // PlayOneShot lets several short sounds overlap on the same source without
                // replacing its clip.
                oneShotSoundsSource.PlayOneShot(sounds[clipName]);
            }
            else
            {
                Debug.LogWarning("Can't find audioclip with name : " + clipName);
            }
        }
        else
        {
            Debug.LogWarning("Audioclip not attached to script");
        }
    }

    public void PlaySound(AudioClip clip)
    {
        if (clip)
        {
            // The lookup goes by name, so the clip played is the cached asset with that name
            // rather than the passed object itself.
            if (sounds.ContainsKey(clip.name))
            {
                oneShotSoundsSource.PlayOneShot(sounds[clip.name]);
            }
            else
            {
                Debug.LogWarning("Can't find audioclip with name : " + clip.name);
            }
        }
        else
        {
            Debug.LogWarning("Audioclip not attached to script");
        }
    }

    public void PlayLoopSound(AudioClip clip)
    {
        if (clip)
        {
            if (sounds.ContainsKey(clip.name))
            {
                // While the loop source is playing, later calls are ignored even for a different
                // clip; call StopLoopSound first to switch.
                if(!loopSoundSource.isPlaying)
                {
                    loopSoundSource.clip = sounds[clip.name];
                    loopSoundSource.loop = true;
                    loopSoundSource.Play();
                }
            }
            else
            {
                Debug.LogWarning("Can't find audioclip with name : " + clip.name);
            }
        }
        else
        {
            Debug.LogWarning("Audioclip not attached to script");
        }
    }

    public void StopLoopSound()
    {
        loopSoundSource.Stop();
        loopSoundSource.loop = false;
        loopSoundSource.clip = null;
    }

    public void MuteSounds(bool flag)
    {
        // Mutes only the sources listed in this array.
        foreach (AudioSource source in sources)
        {
            source.mute = flag;
        }
    }
}
