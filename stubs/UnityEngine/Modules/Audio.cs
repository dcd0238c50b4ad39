// Stands in for UnityEngine.AudioSource and AudioClip (Unity engine audio module): nothing is heard,
// but a source keeps its clip and settings and plays through the clip's length over the frames.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        // Blank placeholder clip (Resources.Load of audio the stand-in does not hold): one second long.
        internal AudioClip() { }
        public float length { get; internal set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        bool m_Paused;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }
        public float time { get; set; }

        public void Play()
        {
            if (!m_Paused) time = 0f;
            m_Paused = false;
            isPlaying = clip != null;
        }

        public void Pause()
        {
            if (!isPlaying) return;
            isPlaying = false;
            m_Paused = true;
        }

        public void Stop()
        {
            isPlaying = false;
            m_Paused = false;
            time = 0f;
        }

        // Called by the stand-in's frame loop.
        void OnEnable() { if (playOnAwake && clip != null) Play(); }

        void Update()
        {
            if (!isPlaying) return;
            if (clip == null) { Stop(); return; }
            time += Time.deltaTime;
            if (time < clip.length) return;
            if (loop && clip.length > 0f) time %= clip.length;
            else Stop();
        }
    }
}
