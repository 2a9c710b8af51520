// Stand-ins for Unity's AudioClip, AudioSource and AudioListener: nothing is heard. A clip's length comes from its WAV
// header; a playing source plays for that long in game time (a looping one until Stop).
using System;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>
        /// Unity's AudioClip.length is a read-only property filled by the engine; here it is a
        /// plain field that FromWav sets from the WAV header's data size and byte rate.
        /// </summary>
        public float length;

        public static AudioClip FromWav(string name, byte[] wav)
        {
            if (wav.Length < 12 || Encoding.ASCII.GetString(wav, 0, 4) != "RIFF" || Encoding.ASCII.GetString(wav, 8, 4) != "WAVE") return null;
            int byteRate = 0, data = 0;
            for (int p = 12, size; p + 8 <= wav.Length && (size = BitConverter.ToInt32(wav, p + 4)) >= 0; p += 8 + size + (size & 1))
            {
                string id = Encoding.ASCII.GetString(wav, p, 4);
                if (id == "fmt " && p + 20 <= wav.Length) byteRate = BitConverter.ToInt32(wav, p + 16);
                else if (id == "data") { data = size; break; }
            }
            return new AudioClip { name = name, length = byteRate > 0 ? (float)data / byteRate : 0 };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float spatialBlend;
        float time;
        bool m_Playing;

        public bool isPlaying => m_Playing;

        public void Play()
        {
            time = 0;
            m_Playing = clip != null && enabled && gameObject.activeInHierarchy;
        }

        public void Stop() { m_Playing = false; time = 0; }

        public static void StepAll(float dt)
        {
            foreach (var s in Engine.components.OfType<AudioSource>().ToArray())
            {
                if (s.destroyed || !s.m_Playing) continue;
                if (s.clip == null || !s.enabled || !s.gameObject.activeInHierarchy) { s.Stop(); continue; }
                s.time += dt;
                if (s.time < s.clip.length) continue;
                if (s.loop && s.clip.length > 0) s.time %= s.clip.length;
                else if (!s.loop) s.Stop();
            }
        }
    }

    public class AudioListener : Behaviour { }
}
