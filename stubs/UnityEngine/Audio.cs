// Plain stand-in for the Unity engine (UnityEngine) on this machine, which cannot run Unity: audio clips and sources keep their state, no sound is made.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }

        // Seconds; the placeholders last one second.
        [field: SerializeField] public float length { get; private set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public bool mute;
        bool m_playing;
        double m_playEnd;

        // Playing until Stop for a looping clip, else until the clip's length has passed (unscaled time).
        public bool isPlaying => m_playing && (loop || Time.s_unscaledTime < m_playEnd);

        public void Play()
        {
            if (clip == null) return;
            m_playing = true;
            m_playEnd = Time.s_unscaledTime + clip.length;
        }

        public void Stop() => m_playing = false;
    }
}
