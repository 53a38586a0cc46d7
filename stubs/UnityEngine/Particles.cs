// Stand-in for the engine's ParticleSystem: play, pause and stop state and the simulation space, nothing is emitted.
namespace UnityEngine
{
    public enum ParticleSystemSimulationSpace
    {
        Local = 0,
        World = 1
    }

    /// <summary>Plays from the start, as the engine's play-on-awake default does; Play, Pause and
    /// Stop with children reach the particle systems below as well.</summary>
    public class ParticleSystem : Component
    {
        private bool m_playing = true;
        private bool m_paused;

        public ParticleSystemSimulationSpace simulationSpace { get; set; }
        public bool isPlaying { get { return m_playing && !m_paused; } }

        private ParticleSystem[] Systems(bool withChildren)
        {
            if (withChildren)
                return GetComponentsInChildren<ParticleSystem>(true);
            return new ParticleSystem[] { this };
        }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem p in Systems(withChildren))
            {
                p.m_playing = true;
                p.m_paused = false;
            }
        }

        public void Pause(bool withChildren)
        {
            foreach (ParticleSystem p in Systems(withChildren))
                if (p.m_playing)
                    p.m_paused = true;
        }

        public void Stop()
        {
            foreach (ParticleSystem p in Systems(true))
            {
                p.m_playing = false;
                p.m_paused = false;
            }
        }

        /// <summary>Removes the particles; there are none here.</summary>
        public void Clear()
        {
        }
    }
}
