// Stand-in for the Unity engine's audio and UI text, which can't be had here: AudioSource.Play
// stands in for the sound device by writing the clip's name to standard output.
namespace UnityEngine
{
    public class AudioClip
    {
        public string name;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;

        public void Play() { System.Console.WriteLine("plays " + clip.name); }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
