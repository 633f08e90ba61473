// Plain stand-in for the Unity engine (UnityEngine) on this machine, which cannot run Unity: audio clips and sources keep their state, no sound is made.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        // Seconds; placeholders last one second unless the host says otherwise.
        [SerializeField] float m_Length = 1f;
        public float length { get => m_Length; set => m_Length = value; }

        public AudioClip() { }
        public AudioClip(string name, float length = 1f) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public bool mute;
        bool m_playing;
        double m_playEnd, m_oneShotEnd;

        // Playing until Stop for a looping clip, else until the clip's length has passed (unscaled time).
        public bool isPlaying =>
            m_playing && (loop || Time.s_unscaledTime < m_playEnd) || Time.s_unscaledTime < m_oneShotEnd;

        public void Play()
        {
            if (clip == null) return;
            m_playing = true;
            m_playEnd = Time.s_unscaledTime + clip.length;
        }

        public void Stop()
        {
            m_playing = false;
            m_oneShotEnd = 0;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip == null) return;
            double end = Time.s_unscaledTime + clip.length;
            if (end > m_oneShotEnd) m_oneShotEnd = end;
        }
    }
}
