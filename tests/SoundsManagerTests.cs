/*
 * Checks SoundsManager and the custom Timeline track. The gameplay calls must fill dic with the
 * expected event paths and instance counts, all still playing. The track must hand each FMOD clip
 * the object bound on the owner's director, along with its own clip. It must give the mixer the
 * isSfx flag, and bind nothing when the owner has no director.
 */
using System.Linq;
using System.Reflection;
using FMODUnity;
using Undying.Sound;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using Xunit;

namespace Undying.Tests
{
    public class SoundsManagerTests : SoundTest
    {
        class OtherAsset : PlayableAsset
        {
        }

        [Fact]
        public void GameplaySounds_PlayTheirEvents()
        {
            var at = new Vector3(1, 2, 3);
            // Hurt and glass break each have two variant events. Forty calls make both variants
            // almost certain to appear, since the chance of missing one is 2^-39 per sound at even
            // odds.
            for (int i = 0; i < 40; i++)
            {
                SoundsManager.PlayHurtSound(at);
                SoundsManager.PlayGlassBreakSound(at);
            }
            SoundsManager.PlayMomDieSound(at);
            SoundsManager.PlaySonDieSound(at);
            SoundsManager.PlayTrapSound(at);
            SoundsManager.PlayMenuHighLightSound();

            Assert.Equal(new[]
            {
                "event:/SFX/AnlingCody/AnlingDie", "event:/SFX/AnlingCody/AnlingHurt01",
                "event:/SFX/AnlingCody/AnlingHurt02", "event:/SFX/AnlingCody/CodyDie",
                "event:/SFX/Object/GlassBreak01", "event:/SFX/Object/GlassBreak02", "event:/SFX/Object/Trap",
                "event:/SFX/UI/MenuHighlight"
            }, SoundPlayer.dic.Keys.OrderBy(key => key, System.StringComparer.Ordinal));
            // The 84 instances are 40 hurt, 40 glass break and 4 single calls. Nothing stops in
            // between, so no instance is reused.
            Assert.Equal(84, SoundPlayer.dic.Values.Sum(list => list.Count));
            Assert.All(SoundPlayer.dic.Values.SelectMany(list => list), instance => Assert.True(Playing(instance)));
        }

        [Fact]
        public void Track_GivesFMODClipsTheBoundObject_AndTheMixerItsFlag()
        {
            var track = new CustomFMODEventTrack();
            var first = track.CreateClip<FMODEventPlayable>();
            var second = track.CreateClip<FMODEventPlayable>();
            // This third clip is not an FMODEventPlayable, so the track must skip it while the two
            // FMOD clips are bound.
            track.CreateClip<OtherAsset>();
            var owner = new GameObject("cutscene");
            var actor = new GameObject("actor");
            owner.AddComponent<PlayableDirector>().SetGenericBinding(track, actor);

            var mixer = (ScriptPlayable<CustomFMODEventMixerBehaviour>)track.CreateTrackMixer(new PlayableGraph(), owner, 3);

            Assert.True(mixer.GetBehaviour().isSfx);
            foreach (var clip in new[] { first, second })
            {
                Assert.Same(actor, ((FMODEventPlayable)clip.asset).TrackTargetObject);
                Assert.Same(clip, ((FMODEventPlayable)clip.asset).OwningClip);
            }

            // isSfx is cleared by reflection, and the track is rebuilt with an owner that has no
            // PlayableDirector. The mixer must then report false, and the first clip's target must
            // become null.
            typeof(CustomFMODEventTrack).GetField("isSfx", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(track, false);
            mixer = (ScriptPlayable<CustomFMODEventMixerBehaviour>)track.CreateTrackMixer(new PlayableGraph(), new GameObject("bare"), 3);
            Assert.False(mixer.GetBehaviour().isSfx);
            Assert.Null(((FMODEventPlayable)first.asset).TrackTargetObject);
        }
    }
}
