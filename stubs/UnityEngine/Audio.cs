// Stand-in for Unity's AudioSource, AudioClip and AudioListener: play state kept against game time, no sound.
namespace UnityEngine
{
    public partial class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public partial class AudioSource : Behaviour
    {
        bool m_Playing, m_Paused;
        float m_Start, m_PausedAt;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }

        // A clip of unknown length (0) plays until stopped.
        public bool isPlaying
        {
            get
            {
                if (!m_Playing || m_Paused || clip == null) return false;
                if (!loop && clip.length > 0 && Time.time - m_Start >= clip.length) m_Playing = false;
                return m_Playing;
            }
        }

        public void Play() { m_Playing = clip != null; m_Paused = false; m_Start = Time.time; }
        public void Stop() { m_Playing = false; m_Paused = false; }
        public void Pause() { if (m_Playing && !m_Paused) { m_Paused = true; m_PausedAt = Time.time; } }
        public void UnPause() { if (m_Paused) { m_Paused = false; m_Start += Time.time - m_PausedAt; } }
    }

    public partial class AudioListener : Behaviour { }
}
