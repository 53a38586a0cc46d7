// Stand-in for the engine's audio types (AudioSource, AudioClip, AudioListener): state only, nothing is heard.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>Length in seconds; a placeholder clip has none.</summary>
        public float length { get; set; }
    }

    public class AudioListener : Behaviour
    {
    }

    public class AudioSource : Behaviour
    {
        private bool m_playing;
        private float m_startTime;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float pitch { get; set; } = 1f;

        /// <summary>Set by Play and Stop; a clip that does not loop ends after its length.</summary>
        public bool isPlaying
        {
            get
            {
                if (!m_playing || clip == null)
                    return false;
                if (loop)
                    return true;
                float p = Mathf.Abs(pitch);
                return p > 0f && Time.realtimeSinceStartup - m_startTime < clip.length / p;
            }
        }

        public void Play()
        {
            m_playing = true;
            m_startTime = Time.realtimeSinceStartup;
        }

        public void Stop()
        {
            m_playing = false;
        }

    }
}
