/*
 * Stand-in for FMOD Studio's runtime and FMOD's Unity integration: not their code. Neither is served
 * by any registry here, so this holds only the members that src/ calls, and the getter twins of its
 * setters for the example and the tests to read. There is no sound device: whenever an instance
 * starts, stops, pauses or resumes, one line goes to standard output with its event path, volume and
 * position, as a speaker would be heard.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace FMOD
{
    public struct ATTRIBUTES_3D
    {
        public Vector3 position;
    }
}

namespace FMOD.Studio
{
    public enum PLAYBACK_STATE
    {
        PLAYING,
        STOPPED,
        STARTING
    }

    public enum STOP_MODE
    {
        IMMEDIATE
    }

    /// <summary>
    /// A handle: its copies share one instance. A released instance is destroyed once it is stopped;
    /// from then on the handle is invalid, reports STOPPED and every other call does nothing.
    /// </summary>
    public struct EventInstance
    {
        sealed class Instance
        {
            public string path;
            public bool playing, paused, released, placed;
            public float volume = 1;
            public ATTRIBUTES_3D attributes;
            public Transform attachedTo;
            public readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        }

        Instance instance;

        internal EventInstance(string path)
        {
            instance = new Instance { path = path };
        }

        Instance Live => instance != null && !(instance.released && !instance.playing) ? instance : null;

        public bool isValid() => Live != null;

        public void clearHandle() => instance = null;

        public void start()
        {
            if (Live == null) return;
            instance.playing = true;
            Report("start");
        }

        public void stop(STOP_MODE mode)
        {
            if (Live == null) return;
            instance.playing = false;
            Report("stop");
        }

        public void release()
        {
            if (Live == null) return;
            instance.released = true;
        }

        public void getPlaybackState(out PLAYBACK_STATE state) =>
            state = Live != null && instance.playing ? PLAYBACK_STATE.PLAYING : PLAYBACK_STATE.STOPPED;

        public void setPaused(bool paused)
        {
            if (Live == null || instance.paused == paused) return;
            instance.paused = paused;
            Report(paused ? "pause" : "resume");
        }

        public void getPaused(out bool paused) => paused = Live != null && instance.paused;

        public void setVolume(float volume)
        {
            if (Live != null) instance.volume = volume;
        }

        public void getVolume(out float volume) => volume = Live?.volume ?? 0;

        public void set3DAttributes(FMOD.ATTRIBUTES_3D attributes)
        {
            if (Live == null) return;
            instance.attributes = attributes;
            instance.placed = true;
        }

        public void get3DAttributes(out FMOD.ATTRIBUTES_3D attributes)
        {
            attributes = Live?.attributes ?? default;
            if (Live?.attachedTo != null) attributes.position = instance.attachedTo.position;
        }

        public void setParameterByName(string name, float value)
        {
            if (Live != null) instance.parameters[name] = value;
        }

        public void getParameterByName(string name, out float value)
        {
            value = 0;
            Live?.parameters.TryGetValue(name, out value);
        }

        internal void AttachTo(Transform transform)
        {
            if (Live != null) instance.attachedTo = transform;
        }

        void Report(string what)
        {
            var where = instance.attachedTo != null ? $"on {instance.attachedTo.name} at {instance.attachedTo.position}"
                : instance.placed ? $"at {instance.attributes.position}" : "flat";
            var parameters = "";
            foreach (var parameter in instance.parameters)
                parameters += $" {parameter.Key} {parameter.Value}";
            Console.WriteLine($"FMOD {what}: {instance.path} volume {instance.volume} {where}{parameters}");
        }
    }
}

namespace FMODUnity
{
    using FMOD.Studio;

    public static class RuntimeManager
    {
        static readonly Dictionary<Guid, string> paths = new Dictionary<Guid, string>();

        /// <summary>Every "event:/" path is an event here; any other string is not found.</summary>
        public static Guid PathToGUID(string path)
        {
            if (path == null || !path.StartsWith("event:/"))
                throw new ArgumentException($"FMOD event not found: {path}");
            var guid = new Guid(MD5.HashData(Encoding.UTF8.GetBytes(path)));
            paths[guid] = path;
            return guid;
        }

        public static EventInstance CreateInstance(Guid guid) => new EventInstance(paths[guid]);

        public static void AttachInstanceToGameObject(EventInstance instance, Transform transform, Rigidbody rigidbody) =>
            instance.AttachTo(transform);

        public static void DetachInstanceFromGameObject(EventInstance instance) => instance.AttachTo(null);

        public static FMOD.ATTRIBUTES_3D To3DAttributes(this Vector3 position) =>
            new FMOD.ATTRIBUTES_3D { position = position };
    }

    public class FMODEventTrack : TrackAsset
    {
    }

    public class FMODEventPlayable : PlayableAsset
    {
        public GameObject TrackTargetObject;
        public TimelineClip OwningClip;
    }

    public class FMODEventMixerBehaviour : PlayableBehaviour
    {
    }
}
