/*
 * Supplies a Timeline track for FMOD event clips and fixed sound helpers for gameplay and menus.
 * When the graph is built, the track gives every FMOD clip its bound GameObject and owning clip,
 * then creates the mixer and copies its isSfx flag onto it. The static helpers play fixed or
 * randomly chosen event paths through SoundPlayer.
 */
using FMODUnity;
using System;
using System.ComponentModel;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using Undying.Utils;
using Undying.Sound;

namespace Undying
{
  [TrackColor(0.066f, 0.134f, 0.244f)]
  [TrackClipType(typeof(FMODUnity.FMODEventPlayable))]
  [TrackBindingType(typeof(GameObject))]
  [DisplayName("FMOD/Custom Event Track")]
  public class CustomFMODEventTrack : FMODEventTrack
  {
    [SerializeField]
    bool isSfx = true;

    public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
    {
      // If go has no PlayableDirector, boundObject stays null and every clip's TrackTargetObject
      // is set to null.
      var playableDirector = go.GetComponent<PlayableDirector>();
      GameObject boundObject = null;
      if (playableDirector != null)
        boundObject = playableDirector.GetGenericBinding(this) as GameObject;

      foreach (var clip in GetClips())
      {
        FMODEventPlayable playable = clip.asset as FMODEventPlayable;
        // Clips whose asset is not an FMODEventPlayable fail the cast and are skipped.
        if (playable)
        {
          playable.TrackTargetObject = boundObject;
          playable.OwningClip = clip;
        }
      }

      ScriptPlayable<CustomFMODEventMixerBehaviour> playableMixer = ScriptPlayable<CustomFMODEventMixerBehaviour>.Create(graph, inputCount);

      // The serialized per-track flag, true by default, reaches the behaviour only here, when the
      // mixer is created.
      playableMixer.GetBehaviour().isSfx = isSfx;

      return playableMixer;
    }
  }

  //https://fmod.com/resources/documentation-unity?version=2.01&page=whats-new.html#parameter-automation
  [Serializable]
  public class CustomFMODEventMixerBehaviour : FMODEventMixerBehaviour
  {
    public bool isSfx;
  }
}

namespace Undying
{
  public static class SoundsManager
  {
    public static void PlayHurtSound(Vector3 position)
    {
      SoundPlayer.PlayOneShot(GameUtils.RandomString(SoundPlayer.SFX_AC_AnlingHurt01,
        SoundPlayer.SFX_AC_AnlingHurt02), position);
    }

    public static void PlayMomDieSound(Vector3 position)
    {
      SoundPlayer.PlayOneShot(SoundPlayer.SFX_AC_AnlingDie, position);
    }

    public static void PlaySonDieSound(Vector3 position)
    {
      SoundPlayer.PlayOneShot(SoundPlayer.SFX_AC_CodyDie, position);
    }

    public static void PlayMenuHighLightSound()
    {
      // Any exception from this UI sound is logged and not rethrown, so the caller keeps running.
      try
      {
        SoundPlayer.PlayOneShot2D(SoundPlayer.SFX_UI_MenuHighlight);
      }
      catch (Exception e)
      {
        Debug.LogException(e);
        return;
      }
    }

    public static void PlayTrapSound(Vector3 position)
    {
      SoundPlayer.PlayOneShot(SoundPlayer.SFX_Object_Trap, position);
    }

    public static void PlayGlassBreakSound(Vector3 position)
    {
      // One of two break variants is chosen on each call.
      SoundPlayer.PlayOneShot(
        GameUtils.RandomString(SoundPlayer.SFX_Object_GlassBreak01, SoundPlayer.SFX_Object_GlassBreak02), position);
    }
  }
}
