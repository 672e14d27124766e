using Tool.Database;
using UnityEngine;

/// <summary>
/// Plays the SoundConfig sounds (clips from "Sound/" + SoundName) on two AudioSources: the
/// background music (SoundConfig ID 1, looping) and the sound effects, each only while the player's
/// switch for it (GameDataMgr.IsGameBGMOpen / IsGameSoundOpen) is on.
/// </summary>
public class GameSoundMgr : UnitySingleton<GameSoundMgr>
{
    private static readonly string strSoundPath = "Sound/";
    private static readonly int nBgMusicID = 1;

    private AudioSource bgSource;
    private AudioSource soundSource;

    protected override void Awake()
    {
        base.Awake();
        bgSource = gameObject.AddComponent<AudioSource>();
        bgSource.loop = true;
        soundSource = gameObject.AddComponent<AudioSource>();
    }

    public void setBgMusic(bool bOpen)
    {
        if (bOpen && Singleton<GameDataMgr>.Ins.IsGameBGMOpen)
        {
            var cfg = ConfigDataMgr.Ins.getSoundConfigData(nBgMusicID);
            bgSource.clip = Resources.Load<AudioClip>(strSoundPath + cfg.SoundName);
            bgSource.volume = cfg.volume;
            bgSource.Play();
        }
        else
        {
            bgSource.Stop();
        }
    }

    /// <summary>
    /// bOnce plays the sound once over whatever plays; otherwise it loops in place of the last
    /// looping sound.
    /// </summary>
    public void PlaySound(int soundID, bool bOnce)
    {
        if (!Singleton<GameDataMgr>.Ins.IsGameSoundOpen)
            return;
        var cfg = ConfigDataMgr.Ins.getSoundConfigData(soundID);
        var clip = Resources.Load<AudioClip>(strSoundPath + cfg.SoundName);
        if (bOnce)
        {
            soundSource.volume = cfg.volume;
            soundSource.PlayOneShot(clip);
            return;
        }
        soundSource.clip = clip;
        soundSource.volume = cfg.volume;
        soundSource.loop = true;
        soundSource.Play();
    }
}
