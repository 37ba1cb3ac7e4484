/*
 * Keeps music and effect levels and volumes in PlayerPrefs and routes pause and resume requests.
 * Each getter writes its default on first read, so the key exists from then on. Pausing effects
 * goes straight to SoundPlayer, while pausing music goes through delegates that must be assigned
 * first.
 */
using System;
using UnityEngine;

namespace Undying.Sound
{
  public static class SoundConfig
  {
    public static int BGMLevel
    {
      get
      {
        // Levels default to 3, and the volumes below default to 1.
        if (!PlayerPrefs.HasKey("BGMLevel"))
          PlayerPrefs.SetInt("BGMLevel", 3);
        return PlayerPrefs.GetInt("BGMLevel");
      }
      set => PlayerPrefs.SetInt("BGMLevel", value);
    }

    public static int SoundEffectLevel
    {
      get
      {
        if (!PlayerPrefs.HasKey("SoundEffectLevel"))
          PlayerPrefs.SetInt("SoundEffectLevel", 3);
        return PlayerPrefs.GetInt("SoundEffectLevel");
      }
      set => PlayerPrefs.SetInt("SoundEffectLevel", value);
    }

    public static float BGMVolume
    {
      get
      {
        if (!PlayerPrefs.HasKey("Volume_BGM"))
          PlayerPrefs.SetFloat("Volume_BGM", 1);
        return PlayerPrefs.GetFloat("Volume_BGM");
      }
      set => PlayerPrefs.SetFloat("Volume_BGM", value);
    }

    public static float SoundEffectVolume
    {
      get
      {
        if (!PlayerPrefs.HasKey("Volume_SoundEffect"))
          PlayerPrefs.SetFloat("Volume_SoundEffect", 1);
        return PlayerPrefs.GetFloat("Volume_SoundEffect");
      }
      set
      {
        PlayerPrefs.SetFloat("Volume_SoundEffect", value);
        // Also pushes the new volume to every valid instance in SoundPlayer.singleDic, so effects
        // that are already playing change at once.
        foreach (var instance in SoundPlayer.singleDic.Values)
          if (instance.isValid())
            instance.setVolume(value);
      }
    }

    /// <summary>
    /// These are invoked without a null check, so SetPauseBGM, Pause and UnPause throw
    /// NullReferenceException until both pause delegates are assigned.
    /// </summary>
    public static Action pauseBGMAction;
    public static Action resumeBGMAction;
    public static Action refreshBGMVolumeAction;
    public static Action refreshSFXVolumeAction;

    public static void SetPauseSoundEffect(bool pause)
    {
      if (pause)
        SoundPlayer.PauseAllInstance();
      else
        SoundPlayer.ResumeAllInstance();
    }

    public static void SetPauseBGM(bool pause)
    {
      if (pause)
        pauseBGMAction();
      else
        resumeBGMAction();
    }

    public static void Pause()
    {
      SetPauseBGM(true);
      SetPauseSoundEffect(true);
    }

    public static void UnPause()
    {
      SetPauseBGM(false);
      SetPauseSoundEffect(false);
    }
  }

}
