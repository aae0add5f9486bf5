// Stand-in for Unity's audio: no sound is made; a clip is named by its file, and Play, Stop and
// time are plain state.
namespace UnityEngine
{
    public enum AudioType
    {
        MPEG
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float time;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
