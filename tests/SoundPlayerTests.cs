/*
 * Checks SoundPlayer through what the FMOD instances report. One-shots are pooled per event in
 * dic: a playing instance makes the next call create another, while a stopped one is reused.
 * Single instances in singleDic carry a Progress parameter and can be dropped by key. Registered
 * instances share volume, pause and resume until removed. Each test starts empty through
 * SoundTest.
 */
using System.Reflection;
using FMODUnity;
using Undying.Sound;
using UnityEngine;
using Xunit;

namespace Undying.Tests
{
    public class SoundPlayerTests : SoundTest
    {
        static readonly Vector3 Here = new Vector3(1, 2, 3);

        /// <summary>
        /// The emitter is placed at Here, so a 3D play can be checked against (1, 2, 3), and a flat
        /// one against the default position.
        /// </summary>
        static PlayFMOD Emitter(string eventId, bool is3D)
        {
            var go = new GameObject("emitter");
            go.transform.position = Here;
            var emitter = go.AddComponent<PlayFMOD>();
            // As Unity's loader fills the serialized fields.
            typeof(PlayFMOD).GetField("eventId", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(emitter, eventId);
            typeof(PlayFMOD).GetField("is3D", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(emitter, is3D);
            return emitter;
        }

        [Fact]
        public void PlayFMOD_PlaysAtItsPositionOrFlat_AndStops()
        {
            var emitter = Emitter(Shot, true);
            emitter.Play();
            // The emitter's play goes through SoundPlayer's pool, so its instance is read back as
            // the first entry of dic under the event.
            var instance = SoundPlayer.dic[Shot][0];
            Assert.True(Playing(instance));
            Assert.Equal(Here, Position(instance));
            emitter.Stop();
            Assert.False(Playing(instance));

            Emitter(Click, false).Play();
            Assert.True(Playing(SoundPlayer.dic[Click][0]));
            Assert.Equal(default, Position(SoundPlayer.dic[Click][0]));
        }

        [Fact]
        public void OneShots_PlayAtEffectVolume_UnlessForced()
        {
            SoundConfig.SoundEffectVolume = 0.8f;
            SoundPlayer.PlayOneShot(Shot, Here);
            SoundPlayer.PlayOneShot2D(Click);
            SoundPlayer.PlayOneShot2D(Click, 0.25f);

            Assert.Equal(Here, Position(SoundPlayer.dic[Shot][0]));
            Assert.Equal(0.8f, Volume(SoundPlayer.dic[Shot][0]));
            Assert.Equal(new[] { 0.8f, 0.25f }, SoundPlayer.dic[Click].ConvertAll(Volume));
            Assert.All(SoundPlayer.dic[Click], instance => Assert.True(Playing(instance)));
        }

        [Fact]
        public void OneShot_WithoutEvent_CreatesNothing_OrIsLogged()
        {
            // An empty event id is expected to leave dic without even a key. An unknown path makes
            // PathToGUID throw, and the test expects the throw to be caught with an empty list
            // left behind.
            SoundPlayer.PlayOneShot("", Here);
            Assert.Empty(SoundPlayer.dic);

            SoundPlayer.PlayOneShot("no such event", Here);
            Assert.Empty(SoundPlayer.dic["no such event"]);
        }

        [Fact]
        public void OneShot_ReusesAStoppedInstance_NotAPlayingOne()
        {
            SoundPlayer.PlayOneShot(Shot, Here);
            // The first shot is still playing, so the second must make a new instance, giving a
            // count of 2.
            SoundPlayer.PlayOneShot(Shot, Here);
            Assert.Equal(2, SoundPlayer.dic[Shot].Count);

            SoundPlayer.StopInstance(Shot);
            // Both instances were stopped by StopInstance, so these two calls must reuse them: the
            // count stays 2, and the first reused one takes the new position (4, 5, 6).
            SoundPlayer.PlayOneShot(Shot, new Vector3(4, 5, 6));
            SoundPlayer.PlayOneShot2D(Shot);
            Assert.Equal(2, SoundPlayer.dic[Shot].Count);
            Assert.All(SoundPlayer.dic[Shot], instance => Assert.True(Playing(instance)));
            Assert.Equal(new Vector3(4, 5, 6), Position(SoundPlayer.dic[Shot][0]));
        }

        [Fact]
        public void OneShotAttached_FollowsItsGameObject()
        {
            var go = new GameObject("crate");
            go.AddComponent<Rigidbody>();
            SoundPlayer.PlayOneShotAttached(Shot, go);
            // The GameObject is moved after the attach, so reading Here back proves the instance
            // follows the transform rather than copying its position once.
            go.transform.position = Here;

            var instance = SoundPlayer.dic[Shot][0];
            Assert.True(Playing(instance));
            Assert.Equal(Here, Position(instance));

            // A GameObject without a Rigidbody: a second instance while the first plays, then reuse.
            var bare = new GameObject("bare");
            SoundPlayer.PlayOneShotAttached(Click, bare);
            // The first Click still plays, so a second instance is made. After StopInstance, the
            // third call must reuse one instead of growing the list.
            SoundPlayer.PlayOneShotAttached(Click, bare);
            Assert.Equal(2, SoundPlayer.dic[Click].Count);
            SoundPlayer.StopInstance(Click);
            SoundPlayer.PlayOneShotAttached(Click, bare);
            Assert.True(Playing(SoundPlayer.dic[Click][0]));
        }

        [Fact]
        public void SingleInstances_PlayWithProgress_AndDrop()
        {
            SoundPlayer.PlayWithInstance(Cooking, Here, 0.5f);
            SoundPlayer.PlayWithInstance("pot", Cooking, Here, 0.25f);
            var made = SoundPlayer.CreateAndPlayWithInstance("stove", Cooking, Here, 0.75f);
            var flat = SoundPlayer.PlayWith2DInstance("menu", Click, 1);

            // The keys match what the calls used: the event alone, "pot" plus the event, and
            // "stove" plus the event, with "menu" plus Click as the fourth, giving 4 entries.
            Assert.Equal(0.5f, Progress(SoundPlayer.singleDic[Cooking]));
            Assert.Equal(0.25f, Progress(SoundPlayer.singleDic["pot" + Cooking]));
            Assert.Equal(SoundPlayer.singleDic["stove" + Cooking], made);
            Assert.Equal(Here, Position(made));
            Assert.Equal(1, Progress(flat));
            Assert.Equal(4, SoundPlayer.singleDic.Count);

            SoundPlayer.DropInstance("stove", Cooking);
            Assert.False(Playing(made));
            Assert.False(SoundPlayer.singleDic.ContainsKey("stove" + Cooking));
            Assert.True(Playing(SoundPlayer.singleDic["pot" + Cooking]));
        }

        [Fact]
        public void PlayWithInstance_RestartsAPlayingInstance_AndReplacesAStoppedOne()
        {
            SoundPlayer.PlayWithInstance(Cooking, Here, 0.5f);
            var first = SoundPlayer.singleDic[Cooking];
            SoundPlayer.PlayWithInstance(Cooking, Here, 0.75f);
            // Calling again with a playing instance keeps the same handle and only updates
            // Progress, from 0.5 to 0.75.
            Assert.Equal(first, SoundPlayer.singleDic[Cooking]);
            Assert.Equal(0.75f, Progress(first));

            SoundPlayer.RemoveCraftInstance();
            // RemoveCraftInstance stopped the first instance, so this call must replace it with a
            // new one that is playing.
            SoundPlayer.PlayWithInstance(Cooking, Here, 1);
            Assert.NotEqual(first, SoundPlayer.singleDic[Cooking]);
            Assert.True(Playing(SoundPlayer.singleDic[Cooking]));
        }

        [Fact]
        public void AddedInstances_GetVolume_UntilRemoved()
        {
            var instance = RuntimeManager.CreateInstance(RuntimeManager.PathToGUID(Shot));
            SoundPlayer.AddInstance(instance);
            SoundPlayer.SetAllInstanceVolume(0.3f);
            Assert.Equal(0.3f, Volume(instance));

            // After RemoveInstance, the 0.6 no longer reaches the instance, so it keeps 0.3.
            SoundPlayer.RemoveInstance(instance);
            SoundPlayer.SetAllInstanceVolume(0.6f);
            Assert.Equal(0.3f, Volume(instance));
        }

        [Fact]
        public void AllInstances_TakeVolume_PauseAndResume()
        {
            SoundPlayer.PlayOneShot(Shot, Here);
            SoundPlayer.PlayWithInstance(Cooking, Here, 0);
            var added = RuntimeManager.CreateInstance(RuntimeManager.PathToGUID(Click));
            added.start();
            SoundPlayer.AddInstance(added);
            // One instance of each kind is gathered: pooled, single and registered, so every
            // assertion covers all three.
            var all = new[] { SoundPlayer.dic[Shot][0], SoundPlayer.singleDic[Cooking], added };

            SoundPlayer.SetAllInstanceVolume(0.4f);
            SoundPlayer.PauseAllInstance();
            Assert.All(all, instance => Assert.Equal(0.4f, Volume(instance)));
            Assert.All(all, instance => Assert.True(Paused(instance)));

            SoundPlayer.ResumeAllInstance();
            Assert.All(all, instance => Assert.False(Paused(instance)));
        }

        [Fact]
        public void CleanUp_StopsSingleInstances_ThenEverything()
        {
            SoundPlayer.PlayOneShot(Shot, Here);
            SoundPlayer.PlayWithInstance("pot", Cooking, Here, 0);
            var added = RuntimeManager.CreateInstance(RuntimeManager.PathToGUID(Click));
            added.start();
            SoundPlayer.AddInstance(added);
            var shot = SoundPlayer.dic[Shot][0];

            // Only the single instance stops here; the pooled shot must still be playing until
            // RemoveAllInstance.
            SoundPlayer.RemoveCraftInstance();
            Assert.False(Playing(SoundPlayer.singleDic["pot" + Cooking]));
            Assert.True(Playing(shot));

            SoundPlayer.RemoveAllInstance();
            Assert.False(Playing(shot));
            Assert.False(Playing(added));
        }

        [Fact]
        public void AfterRemoveAllInstance_TheSameEventPlaysAgain()
        {
            var go = new GameObject("crate");
            go.AddComponent<Rigidbody>();
            SoundPlayer.PlayOneShot(Shot, Here);
            SoundPlayer.PlayOneShot2D(Click);
            SoundPlayer.PlayOneShotAttached(Cooking, go);
            // After RemoveAllInstance, the same three events must play again, whether through the
            // pool, the flat call or the attached one.
            SoundPlayer.RemoveAllInstance();

            SoundPlayer.PlayOneShot(Shot, Here);
            SoundPlayer.PlayOneShot2D(Click);
            SoundPlayer.PlayOneShotAttached(Cooking, go);
            Assert.True(Playing(SoundPlayer.dic[Shot][0]));
            Assert.True(Playing(SoundPlayer.dic[Click][0]));
            Assert.True(Playing(SoundPlayer.dic[Cooking][0]));
        }

        [Fact]
        public void MainMenuBGM_IsMadeAtTheMusicVolume()
        {
            SoundConfig.BGMVolume = 0.6f;
            var music = SoundPlayer.CreateMainMenuBGM(Here);

            Assert.True(music.isValid());
            // The music is expected back created but not started, so Playing reports false until
            // the caller starts it.
            Assert.False(Playing(music));
            Assert.Equal(0.6f, Volume(music));
            Assert.Equal(Here, Position(music));
        }
    }
}
