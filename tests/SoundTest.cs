/*
 * SoundTest is the base of every sound test. Its constructor empties SoundPlayer's three
 * collections and PlayerPrefs before each test. Its helpers turn the out-parameter getters of an
 * EventInstance into plain return values for assertions.
 */
using FMOD.Studio;
using Undying.Sound;
using UnityEngine;
using Xunit;

// SoundPlayer's dictionaries and PlayerPrefs are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Undying.Tests
{
    /// <summary>Starts every test from an empty SoundPlayer and empty PlayerPrefs, and reads instances.</summary>
    public abstract class SoundTest
    {
        protected const string Shot = "event:/SFX/Weapons/Guns/Pistol Shoot";
        protected const string Click = "event:/SFX/UI/BagOpen";
        protected const string Cooking = "event:/SFX/AnlingCody/Cooking";

        /// <summary>
        /// xUnit builds a new instance for each test, so this clearing runs before every test.
        /// Parallel runs are disabled above because these collections are shared statics.
        /// </summary>
        protected SoundTest()
        {
            SoundPlayer.singleDic.Clear();
            SoundPlayer.dic.Clear();
            SoundPlayer.hashSet_Instance.Clear();
            PlayerPrefs.DeleteAll();
        }

        protected static bool Playing(EventInstance instance)
        {
            instance.getPlaybackState(out var state);
            return state == PLAYBACK_STATE.PLAYING;
        }

        protected static bool Paused(EventInstance instance)
        {
            instance.getPaused(out var paused);
            return paused;
        }

        protected static float Volume(EventInstance instance)
        {
            instance.getVolume(out var volume);
            return volume;
        }

        protected static Vector3 Position(EventInstance instance)
        {
            instance.get3DAttributes(out var attributes);
            return attributes.position;
        }

        protected static float Progress(EventInstance instance)
        {
            // A missing parameter, or an invalid handle, reads as 0 here.
            instance.getParameterByName("Progress", out var progress);
            return progress;
        }
    }
}
