/*
 * Plays looping music and one-shot effects by clip name through a static shared instance. Awake
 * indexes the inspector clips by asset name and adds two AudioSources, one for music and one for
 * effects.
 */
using UnityEngine;
using System.Collections.Generic;


public class AudioManager : MonoBehaviour
{
    public AudioClip[] clips;
    public static AudioManager instance;

    AudioSource music;
    AudioSource effect;

    Dictionary<string, AudioClip> map = new Dictionary<string, AudioClip>();

    void Awake()
    {
        instance = this;
        for(int i = 0; i < clips.Length; i++)
        {
            map.Add(clips[i].name, clips[i]);
        }

        music = gameObject.AddComponent<AudioSource>();
        effect = gameObject.AddComponent<AudioSource>();
    }

    string prevSN = string.Empty;

    public void PlayMusic(string name, float t = 0)
    {
        // A repeated name returns early even if t differs or the music was paused, because nothing
        // here ever clears prevSN.
        if(prevSN == name)
        {
            return;
        }
        prevSN = name;
       
        music.loop = true;
        music.clip = map[name];
        music.time = t;
        music.Play();

    }

    public void Pause()
    {
        music.Pause();
    }

    public void Resume()
    {
        music.UnPause();
    }

    public void PlayEffect(string name)
    {



        effect.PlayOneShot(map[name]);
    }
}
