// Stand-ins for Unity's ParticleSystem, AudioSource and AudioClip: play state only, nothing shown or heard.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public int particleCount { get; private set; }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem ps in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this })
            {
                ps.isPlaying = true;
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem ps in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this })
            {
                ps.isPlaying = false;
            }
        }

        public void Clear()
        {
            particleCount = 0;
        }

        public void Emit(int count)
        {
            // Here particleCount only grows until Clear. In Unity, emitted particles die at the
            // end of their lifetime, so the count falls on its own.
            particleCount += count;
        }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>Play sets isPlaying until Stop; clip.name tells what was played.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
