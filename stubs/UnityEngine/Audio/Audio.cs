// Stand-in for UnityEngine's AudioSource, AudioClip and AudioListener: nothing is heard; each
// play is printed, and a source counts as playing until the clip's length has passed, at |pitch|
// seconds of clip a second (read each frame, so a pitch set while it sounds changes how fast the
// rest plays); time stands still while the listener is paused.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        /// <summary>The length that clips made as placeholders get.</summary>
        public const float PlaceholderLength = 2f;
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public static class AudioListener
    {
        public static bool pause { get; set; }
        public static float volume { get; set; } = 1f;
    }

    public sealed class AudioSource : Behaviour
    {
        internal static readonly List<AudioSource> playing = new List<AudioSource>();
        private readonly List<float> voices = new List<float>(); // seconds of clip left of each sounding play
        private bool paused;
        public AudioClip clip;
        public bool loop, playOnAwake = true;
        public float volume = 1f, pitch = 1f, time;

        public bool isPlaying => voices.Count > 0 && !paused && !destroyed;

        private void Awake() { if (playOnAwake && clip != null) Play(); }

        private void Sound(AudioClip c, bool looping)
        {
            if (c == null) return;
            EngineLoop.Print("[sound] " + c.name + (looping ? " (loop)" : "") + " on " + name);
            voices.Add(looping ? float.PositiveInfinity : c.length);
            if (!playing.Contains(this)) playing.Add(this);
        }

        public void Play()
        {
            voices.Clear();
            paused = false;
            Sound(clip, loop);
        }
        public void Play(ulong delay) => Play();
        public void PlayOneShot(AudioClip c) => Sound(c, false);
        public void PlayOneShot(AudioClip c, float volumeScale) => Sound(c, false);
        public void Stop() { voices.Clear(); paused = false; playing.Remove(this); }

        private void OnDisable() => Stop();

        internal static void Advance(float dt)
        {
            foreach (AudioSource s in playing.ToArray())
            {
                if (s.destroyed) { playing.Remove(s); continue; }
                if (s.paused || AudioListener.pause) continue;
                for (int i = s.voices.Count - 1; i >= 0; i--)
                    if ((s.voices[i] -= dt * Math.Max(Math.Abs(s.pitch), 0.01f)) <= 0) s.voices.RemoveAt(i);
                if (s.voices.Count == 0) playing.Remove(s);
            }
        }
    }
}
