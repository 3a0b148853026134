/*
 * Plays background music and one-shot sound effects from clips assigned in the Inspector, and
 * keeps an on/off switch and a 0 to 100 volume for each channel. Init must run first. It reads the
 * saved settings through LocalStorageSystem, applies them to the AudioMixer, and builds the
 * name-to-clip tables that PlayMusic, PlaySound and GetClipById look up. Every settings change is
 * written back to storage and pushed to the mixer; a switched-off channel gets volume 0 while its
 * stored volume is kept.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using Object = UnityEngine.Object;

public class AudioSystem : MonoBehaviour
{
    public AudioMixer audioMixer;
    public AudioSource musicAudioSource;
    public AudioSource soundAudioSource;
    
    [SerializeField]
    private AudioClip[] musicClip;
    [SerializeField]
    private AudioClip[] soundClip;

    private Dictionary<string, AudioClip> musicTable = new Dictionary<string, AudioClip>();
    private Dictionary<string,AudioClip> soundTable = new Dictionary<string, AudioClip>();


    private const string MusicPath = "Sounds/Music/";
    private const string SoundPath = "Sounds/Sound/";

    /// <summary>
    /// These strings serve both as storage keys and as the names of the exposed AudioMixer float
    /// parameters that SetVolume writes.
    /// </summary>
    private const string MusicVolumeStr = "MusicVolume";
    private const string SoundVolumeStr = "SoundVolume";

    private const string MUSIC_KEY = "Music";
    private const string SOUND_KEY = "Sound";


    private bool musicOn;
    private bool soundOn;

    private LocalStorageSystem localStorageSystem;

    private int musicVolume;

    private int soundVolume;
    
    public void Init(LocalStorageSystem localStorageSystem)
    {
        this.localStorageSystem = localStorageSystem;
        // With nothing stored, both channels start switched on at volume 100.
        musicOn = localStorageSystem.GetInt(MUSIC_KEY, 1) == 1;
        // The setter pushes the volume to the mixer only when the value differs from the current
        // field, which starts at 0, so the mixer is set here as well for a stored 0.
        MusicVolume = localStorageSystem.GetInt(MusicVolumeStr, 100);
        SetVolume(MusicVolumeStr, musicOn ? musicVolume : 0);
        soundOn = localStorageSystem.GetInt(SOUND_KEY, 1) == 1;
        SoundVolume = localStorageSystem.GetInt(SoundVolumeStr, 100);
        SetVolume(SoundVolumeStr, soundOn ? soundVolume : 0);
        CreateClipTable();
       
    }

    /// <summary>
    /// Turning a channel off writes 0 to the mixer but leaves musicVolume untouched, so switching
    /// it back on restores the previous level.
    /// </summary>
    public bool MusicOn
    {
        get { return musicOn; }
        set
        {
            musicOn = value;
            localStorageSystem.SetInt(MUSIC_KEY, value ? 1 : 0);
            SetVolume(MusicVolumeStr,  musicOn ? musicVolume : 0);
        }
    }

    public bool SoundOn
    {
        get { return soundOn; }
        set
        {
            soundOn = value;
            localStorageSystem.SetInt(SOUND_KEY, value ? 1 : 0);
            SetVolume(SoundVolumeStr,  soundOn ? soundVolume : 0);
        }
    }

    /// <summary>
    /// Setting the same value again does nothing, not even a storage write. The mixer receives 0
    /// while music is off.
    /// </summary>
    public int MusicVolume
    {
        get { return musicVolume; }
        set
        {
            if (musicVolume != value)
            {
                musicVolume = value;
                localStorageSystem.SetInt(MusicVolumeStr, value);
                SetVolume(MusicVolumeStr,  musicOn ? musicVolume : 0);
            }
        }
    }

    public int SoundVolume
    {
        get { return soundVolume; }
        set
        {
            if (soundVolume != value)
            {
                soundVolume = value;
                localStorageSystem.SetInt(SoundVolumeStr, value);
                SetVolume(SoundVolumeStr, soundOn ? soundVolume : 0);
            }
        }
    }

    /// <summary>
    /// Keys are the clip asset names, so two clips with the same name in one array make
    /// Dictionary.Add throw ArgumentException. Clearing first lets Init run again without
    /// duplicate-key errors.
    /// </summary>
    private void CreateClipTable()
    {
        musicTable.Clear();
        soundTable.Clear();
        var length = musicClip.Length;
        for (int i = 0; i < length; i++)
        {
            musicTable.Add(musicClip[i].name,musicClip[i]);
        }
        
        length = soundClip.Length;
        for (int i = 0; i < length; i++)
        {
            soundTable.Add(soundClip[i].name,soundClip[i]);
        }
    }
    
    /// <summary>
    /// Looks up sound clips only, not music. An unknown id throws KeyNotFoundException from the
    /// dictionary indexer.
    /// </summary>
    public AudioClip GetClipById(string soundId)
    {
        return soundTable[soundId];
    }

    /// <summary>
    /// Maps volume 1..100 linearly to -49.5..0 on the mixer parameter, so 100 gives 0 and 40 gives
    /// -30; 0 gives -80, the mixer's silence.
    /// </summary>
    private void SetVolume(string name, int value)
    {
        var decibels = value == 0 ? -80 : value * 0.5f - 50;
        audioMixer.SetFloat(name, decibels);
    }

    /// <summary>
    /// Replaces whatever the music source is playing; loop defaults to true.
    /// </summary>
    public void PlayMusic(string name, bool isLoop = true)
    {
        var clip = musicTable[name];
        if (clip == null) return;
        if (musicAudioSource.isPlaying)
        {
            musicAudioSource.Stop();
        }

        musicAudioSource.clip = clip;
        musicAudioSource.loop = isLoop;
        musicAudioSource.Play();
    }

    public void StopMusic()
    {
        musicAudioSource.Stop();
    }
 
    /// <summary>
    /// PlayOneShot lets several sounds overlap on the single source without cutting each other off.
    /// </summary>
    public void PlaySound(string name)
    {
        var clip = soundTable[name];
        if (clip == null) return;
        soundAudioSource.PlayOneShot(clip);
    }

    protected void PlayClipOnAudioSource(AudioSource source, AudioClip clip, bool isLoop)
    {

    }

    public void PlayClickSound()
    {
        PlaySound("click");
    }
}
