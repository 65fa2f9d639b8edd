// Stand-in for Unity's AudioSource. Nothing is heard; the source keeps whether it is playing
// (clips have no length here, so a source plays until Stop).
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public bool loop;
        [System.NonSerialized] bool playing;

        public bool isPlaying => playing;
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }
}
