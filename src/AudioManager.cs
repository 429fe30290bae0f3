/*
 * Scene-persistent audio singleton that plays background music on one assigned AudioSource and
 * one-shot sounds on temporary child objects named "Sound_" plus the clip name. Clips come from
 * ResourceManager by path. Music and sound each have an on/off flag. Init loads both flags from
 * PlayerPrefs and SetMusicVoice writes them back. The child names are how duplicates are detected
 * and how StopSound finds a playing sound.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;

    public AudioSource mBgmAudioSource;

    /// <summary>
    /// Disabling music sets the pitch to 0 instead of stopping, so the clip stays assigned.
    /// Enabling sets the pitch back to 1.
    /// </summary>
    public bool mBgmEnable
    {
        set
        {
            _BGMEnable = value;
            mBgmAudioSource.pitch = value ? 1 : 0;
        }
        get { return _BGMEnable; }
    }

    bool _BGMEnable = true;
    public bool mSoundEnable = true;

    Dictionary<string, AudioClip> soundClipDictionary;//音频AudioClip字典

    private void Awake()
    {
        // Each Awake overwrites Instance, and DontDestroyOnLoad keeps this object alive across
        // scene loads.
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        Init();
    }

    //初始化 

    public bool Init()
    {
        // Assigning through the property also applies the pitch. bool.Parse accepts the
        // "True"/"False" text that SetMusicVoice writes and throws on any other value.
        mBgmEnable = bool.Parse(PlayerPrefs.GetString(Constant.KEY_GAME_BGM, "True"));
        mSoundEnable = bool.Parse(PlayerPrefs.GetString(Constant.KEY_GAME_SOUND, "True"));
        return true;
    }

    public void Deinit()
    {
    }

    public void PlayBgMusic(string audioPath, bool loop = true, float volume = 0.5f)
    {
        if (string.IsNullOrEmpty(audioPath)) return;
        // The current track is stopped before loading, so a missing clip leaves no music playing.
        StopBgMusic();

        AudioClip audioClip = ResourceManager.Instance.LoadResource<AudioClip>(audioPath);
        if (audioClip == null) { Debug.LogWarning("Clip not found:" + audioPath); return; }

        mBgmAudioSource.clip = audioClip;
        mBgmAudioSource.volume = volume;
        if (!mBgmEnable)
        {
            mBgmAudioSource.pitch = 0;
        }
        mBgmAudioSource.loop = loop;
        mBgmAudioSource.Play();
    }

    public void StopBgMusic()
    {
        mBgmAudioSource.Stop();
    }

    public void PauseMusic()
    {
        mBgmAudioSource.Pause();
    }

    public void ResumePause()
    {
        mBgmAudioSource.UnPause();
    }

    public void PlaySound(AudioClip audioClip)
    {
        if (!mSoundEnable)
        {
            return;
        }

        // Each call makes a new child that destroys itself after the clip's length, so overlapping
        // calls play in parallel.
        GameObject soundGameObject = new GameObject("Sound_" + audioClip.name);
        soundGameObject.transform.position = transform.position;
        soundGameObject.transform.SetParent(transform);
        AudioSource aSource = soundGameObject.AddComponent<AudioSource>();
        aSource.clip = audioClip;
        aSource.Play();

        Destroy(soundGameObject, audioClip.length);
    }

    public void PlaySound(string audioPath, bool isDuplicate = true, float volume = 1.0f)
    {
        if (!mSoundEnable)
        {
            return;
        }

        if (string.IsNullOrEmpty(audioPath)) return;

        AudioClip audioClip = ResourceManager.Instance.LoadResource<AudioClip>(audioPath);
        if (audioClip == null) { Debug.LogWarning("Clip not found:" + audioPath); return; }

        string soundName = "Sound_" + audioClip.name;

        // With isDuplicate false, the sound is skipped while a child with the same name still
        // exists, that is, until an earlier instance's timed Destroy runs.
        if (HasDuplicateSound(soundName) && !isDuplicate)
        {
            return;
        }

        GameObject soundGameObject = new GameObject(soundName);
        soundGameObject.transform.position = transform.position;
        soundGameObject.transform.SetParent(transform);

        AudioSource aSource = soundGameObject.AddComponent<AudioSource>();
        aSource.clip = audioClip;
        aSource.volume = volume;
        aSource.Play();
        Destroy(soundGameObject, audioClip.length);
    }

    public void StopSound(string audioPath)
    {
        if (string.IsNullOrEmpty(audioPath)) return;

        AudioClip audioClip = ResourceManager.Instance.LoadResource<AudioClip>(audioPath);
        if (audioClip == null) return; ;

        string soundName = "Sound_" + audioClip.name;

        // The clip is loaded only to rebuild the child name. transform.Find returns one matching
        // direct child, so only one of several overlapping instances is stopped.
        Transform soundTrans = transform.Find(soundName);
        if (soundTrans == null) return;

        soundTrans.GetComponent<AudioSource>().Stop();
        Destroy(soundTrans.gameObject, audioClip.length);
    }

    public void PlayDefaultClickSound()
    {
        PlaySound("Sound/buttonClick",true);
    }

    public void StopAllSound()
    {
    }

    //是否存在重名的GameObject
    public bool HasDuplicateSound(string soundName)
    {
        // Iterating a Transform walks its direct children only.
        foreach (Transform child in transform)
        {
            if (child.gameObject.name == soundName)
            {
                return true;
            }
        }
        return false;
    }

    public void SetMusicVoice()
    {
        // Values are written as "True"/"False" to match what Init parses.
        PlayerPrefs.SetString(Constant.KEY_GAME_BGM, mBgmEnable ? "True" : "False");
        PlayerPrefs.SetString(Constant.KEY_GAME_SOUND, mSoundEnable ? "True" : "False");
    }
}
