// Stand-in for Unity's audio: AudioClip, AudioSource and AudioListener keep their state; nothing is heard.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public float pitch { get; set; } = 1f;
        public bool mute { get; set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class AudioListener : Behaviour
    {
        // The global volume (the game's sound switch).
        public static float volume { get; set; } = 1f;
    }
}
