// Stand-in for the Unity engine's audio: nothing is heard; every start, stop, pause and unpause of
// a source is recorded in AudioSource.played_ ("play bgm01.ogg loop", "stop bgm01.ogg"), which the
// player prints after each frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name };
        }
    }

    public class AudioSource : Object
    {
        /// <summary>The recorder: one line a start, stop, pause or unpause, oldest first.</summary>
        public static readonly List<string> played_ = new List<string>();

        public AudioClip clip;
        public bool loop;
        public float volume = 1;

        private bool playing_;
        private bool paused_;

        private bool isPlaying
        {
            get { return playing_ && !paused_; }
        }

        public void Play()
        {
            playing_ = true;
            paused_ = false;
            Record("play " + clip.name + (loop ? " loop" : ""));
        }

        public void Stop()
        {
            if (playing_)
            {
                playing_ = false;
                Record("stop " + clip.name);
            }
        }

        public void Pause()
        {
            if (isPlaying)
            {
                paused_ = true;
                Record("pause " + clip.name);
            }
        }

        public void UnPause()
        {
            if (playing_ && paused_)
            {
                paused_ = false;
                Record("unpause " + clip.name);
            }
        }

        private static void Record(string line)
        {
            lock (played_)
            {
                played_.Add(line);
            }
        }
    }
}
