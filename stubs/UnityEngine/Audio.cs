// Stand-in for UnityEngine's AudioClip, AudioSource and legacy Animation (not Unity's code): they hold their state; nothing
// sounds, but each play of a clip writes a log line, so a run shows what was heard.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        // Seconds; a blank clip lasts 0 s, so a non-looping play of it ends at once.
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        bool playing; float startedAt, pausedAt;
        // Playing from Play or UnPause until Stop or Pause, or until a non-looping clip has run its length (real time).
        public bool isPlaying => playing && (loop || (clip != null && Time.realtimeSinceStartup - startedAt < clip.length));
        public void Play()
        {
            playing = true; startedAt = Time.realtimeSinceStartup;
            Debug.Log("Audio: " + (clip == null ? "(no clip)" : clip.name) + (loop ? " (loop)" : ""));
        }
        public void Pause() { if (playing) pausedAt = Time.realtimeSinceStartup; playing = false; }
        // Goes on from where Pause stopped the clip.
        public void UnPause() { startedAt += Time.realtimeSinceStartup - pausedAt; playing = true; }
        public void Stop() => playing = false;
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        public bool Play(string animation) { isPlaying = true; return true; }
        public void Stop() => isPlaying = false;
    }
}
