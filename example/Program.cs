/*
 * The start: plays Unity's part over the stand-ins in stubs/. It builds a small scene as Unity would,
 * fills serialized fields as Unity's loader does, and calls src's own classes for each job. Every
 * line that starts with "FMOD" is what the stand-in played, stopped, paused or resumed.
 */
using System;
using System.Reflection;
using FMODUnity;
using Undying;
using Undying.Sound;
using UnityEngine;
using UnityEngine.Playables;

/// <summary>
/// Each section sends its own calls into src's sound classes in turn, so the FMOD lines printed
/// under a heading come from that section's calls.
/// </summary>
static class Program
{
    /// <summary>
    /// A blank line is printed first, so each section's output begins as "\n== title" and stands
    /// apart from the FMOD lines above it.
    /// </summary>
    static void Heading(string text) => Console.WriteLine($"\n== {text}");

    /// <summary>
    /// This looks only at non-public instance fields declared on the component's own type. If a
    /// name matches none of them, GetField returns null and SetValue then throws a
    /// NullReferenceException.
    /// </summary>
    static void Serialize(object component, string field, object value) =>
        component.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(component, value);

    static void Main()
    {
        // This one position is used by the door, the pooled 3D shots, the single instances and the
        // gameplay sounds, so their FMOD lines all report (2, 0, 5).
        var here = new Vector3(2, 0, 5);

        Heading("PlayFMOD: a 3D emitter and a flat one, Play() then Stop()");
        var door = new GameObject("door");
        door.transform.position = here;
        var doorSound = door.AddComponent<PlayFMOD>();
        Serialize(doorSound, "eventId", SoundPlayer.SFX_UI_TrunkOpen);
        Serialize(doorSound, "is3D", true);
        // The menu emitter never has is3D set, so it keeps the field's default and plays as the
        // flat case beside the door's 3D one.
        var menu = new GameObject("menu").AddComponent<PlayFMOD>();
        Serialize(menu, "eventId", SoundPlayer.SFX_UI_BagOpen);
        foreach (var emitter in new[] { doorSound, menu })
        {
            emitter.Play();
            emitter.Stop();
        }

        Heading("Pooled one-shots: 3D twice, then 2D, forced to volume 0.5");
        // Nothing stops the first shot before the second is asked for. The tests expect a second
        // pooled instance in that case, and reuse only of a stopped one.
        SoundPlayer.PlayOneShot(SoundPlayer.SFX_Shot, here);
        SoundPlayer.PlayOneShot(SoundPlayer.SFX_Shot, here);
        SoundPlayer.PlayOneShot2D(SoundPlayer.SFX_UI_Save);
        // The tests expect the extra argument to override the effect volume for this one-shot
        // only; without it a one-shot takes SoundConfig.SoundEffectVolume.
        SoundPlayer.PlayOneShot2D(SoundPlayer.SFX_UI_BagOpen, 0.5f);

        Heading("A one-shot attached to a GameObject with a Rigidbody");
        var crate = new GameObject("crate");
        crate.transform.position = new Vector3(7, 1, 0);
        // The Rigidbody is added before the call, so it is already on the GameObject when the
        // one-shot is attached.
        crate.AddComponent<Rigidbody>();
        SoundPlayer.PlayOneShotAttached(SoundPlayer.SFX_Object_BreakShelf, crate);

        Heading("Single instances with Progress, then DropInstance");
        // Calls without a name are kept in singleDic under the event alone. Named ones are kept
        // under name plus event, for example "cody" plus the crafting event, and DropInstance
        // takes that same pair.
        SoundPlayer.PlayWithInstance(SoundPlayer.SFX_Foot, here, 0.25f);
        SoundPlayer.PlayWithInstance("anling", SoundPlayer.SFX_Cooking, here, 0.5f);
        SoundPlayer.CreateAndPlayWithInstance("cody", SoundPlayer.SFX_Crafting, here, 0.75f);
        SoundPlayer.PlayWith2DInstance("menu", SoundPlayer.SFX_UI_CodyNewSkill, 1);
        SoundPlayer.DropInstance("cody", SoundPlayer.SFX_Crafting);

        Heading("An instance made elsewhere, registered with AddInstance");
        // PathToGUID has to run before CreateInstance, because CreateInstance maps the GUID back
        // to the path that PathToGUID recorded.
        var rain = RuntimeManager.CreateInstance(RuntimeManager.PathToGUID("event:/SFXV2/Environment/Rain"));
        rain.start();
        // Once registered, the rain is reached by SetAllInstanceVolume, PauseAllInstance and
        // ResumeAllInstance below, until RemoveInstance.
        SoundPlayer.AddInstance(rain);

        Heading("Main-menu music, and pause and resume through SoundConfig");
        var music = SoundPlayer.CreateMainMenuBGM(new Vector3(0, 0, 0));
        music.start();
        // Pause and UnPause reach the music only through these two delegates, so both are assigned
        // before those calls.
        SoundConfig.pauseBGMAction = () => music.setPaused(true);
        SoundConfig.resumeBGMAction = () => music.setPaused(false);
        SoundConfig.Pause();
        SoundConfig.UnPause();

        Heading("Settings, then every instance's volume, pause and resume");
        Console.WriteLine($"BGMLevel {SoundConfig.BGMLevel}, SoundEffectLevel {SoundConfig.SoundEffectLevel}, " +
                          $"BGMVolume {SoundConfig.BGMVolume}, SoundEffectVolume {SoundConfig.SoundEffectVolume}");
        SoundConfig.SoundEffectVolume = 0.8f;
        // The footsteps instance from the unnamed PlayWithInstance call is read back here, to show
        // the new effect volume, 0.8, reaching a live single instance.
        SoundPlayer.singleDic[SoundPlayer.SFX_Foot].getVolume(out var footVolume);
        Console.WriteLine($"SoundEffectVolume {SoundConfig.SoundEffectVolume}, footsteps' volume {footVolume}");
        SoundPlayer.SetAllInstanceVolume(0.6f);
        SoundPlayer.PauseAllInstance();
        SoundPlayer.ResumeAllInstance();

        Heading("RemoveInstance: the rain's owner takes it back, and volume no longer reaches it");
        SoundPlayer.RemoveInstance(rain);
        SoundPlayer.SetAllInstanceVolume(0.7f);
        rain.getVolume(out var rainVolume);
        Console.WriteLine($"rain's volume {rainVolume}");
        // The rain is no longer registered, so its owner stops it directly.
        rain.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);

        Heading("Gameplay sounds");
        SoundsManager.PlayHurtSound(here);
        SoundsManager.PlayGlassBreakSound(here);
        SoundsManager.PlayMomDieSound(here);
        SoundsManager.PlaySonDieSound(here);
        SoundsManager.PlayTrapSound(here);
        SoundsManager.PlayMenuHighLightSound();

        Heading("The Timeline FMOD track, bound by a PlayableDirector");
        var track = new CustomFMODEventTrack();
        var clips = new[] { track.CreateClip<FMODEventPlayable>(), track.CreateClip<FMODEventPlayable>() };
        var cutscene = new GameObject("cutscene");
        // The binding is kept on the cutscene's director, and the cutscene is the GameObject
        // passed to CreateTrackMixer, which is how the mixer finds the "mom" object for each clip.
        cutscene.AddComponent<PlayableDirector>().SetGenericBinding(track, new GameObject("mom"));
        // The cast from Playable back to ScriptPlayable works here only if the mixer's behaviour
        // is a CustomFMODEventMixerBehaviour.
        var mixer = (ScriptPlayable<CustomFMODEventMixerBehaviour>)track.CreateTrackMixer(new PlayableGraph(), cutscene, clips.Length);
        foreach (var clip in clips)
            Console.WriteLine($"clip bound to {((FMODEventPlayable)clip.asset).TrackTargetObject.name}");
        Console.WriteLine($"mixer isSfx {mixer.GetBehaviour().isSfx}");

        Heading("RemoveCraftInstance, then RemoveAllInstance");
        // The tests expect RemoveCraftInstance to stop only the single instances;
        // RemoveAllInstance then stops the pooled and registered ones that remain.
        SoundPlayer.RemoveCraftInstance();
        SoundPlayer.RemoveAllInstance();
    }
}
