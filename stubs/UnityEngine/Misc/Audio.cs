// Stand-in for Unity's AudioSource. Nothing is heard; the source keeps whether it is playing
// (clips have no length here, so a source plays until Stop) and writes each start and stop to
// standard error, e.g. "[Audio] BGM(Clone) plays".
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public bool loop;
        [System.NonSerialized] bool playing;

        public bool isPlaying => playing;
        public void Play() { playing = true; System.Console.Error.WriteLine("[Audio] " + name + " plays"); }
        public void Stop() { if (playing) System.Console.Error.WriteLine("[Audio] " + name + " stops"); playing = false; }
    }
}
