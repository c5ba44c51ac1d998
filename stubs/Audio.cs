// Stand-in for the Unity engine: audio clips and sources as plain state (no sound); a source keeps the clips it played.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; }

        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioListener : Behaviour
    {
        /// <summary>
        /// Nothing reads this here; in Unity it sets the master volume.
        /// </summary>
        public static float volume = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float pitch = 1f;
        public float volume = 1f;
        public float time;
        public List<AudioClip> played = new List<AudioClip>();
        bool playing, paused;
        List<float> oneShots = new List<float>();

        public bool isPlaying => (playing || oneShots.Count > 0) && !paused;

        public void Play()
        {
            paused = false;
            if (clip == null) return;
            if (playing) time = 0;
            playing = true;
            played.Add(clip);
        }

        public void Stop()
        {
            playing = paused = false;
            time = 0;
            oneShots.Clear();
        }

        public void Pause() { paused = true; }

        /// <summary>
        /// volumeScale is ignored here, while Unity scales the one-shot's loudness by it.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip == null) return;
            oneShots.Add(clip.length);
            played.Add(clip);
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            GameObject go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.Play();
            Destroy(go, clip.length);
        }

        internal override void EngineFrame(float dt)
        {
            if (paused) return;
            float step = dt * pitch;
            for (int i = oneShots.Count - 1; i >= 0; i--)
                if ((oneShots[i] -= step) <= 0) oneShots.RemoveAt(i);
            if (!playing) return;
            time += step;
            if (clip != null && time < clip.length) return;
            if (loop && clip != null && clip.length > 0) time %= clip.length;
            else { playing = false; time = 0; }
        }

        internal override void OnCloned()
        {
            playing = paused = false;
            played = new List<AudioClip>();
            oneShots = new List<float>();
        }
    }
}
