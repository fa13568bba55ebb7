// Stand-in for Unity's audio (UnityEngine: AudioSource, AudioClip): a source keeps its clip and
// whether it plays (no sound). Play lasts until Stop; a one-shot lasts its clip's length.

namespace UnityEngine
{
    public class AudioClip : Object
    {
        // A blank placeholder clip lasts 0 s; the host may give a clip its length.
        public float length { get; set; }

        public AudioClip() { }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        bool playing;
        float oneShotEnd;

        public bool isPlaying { get { return playing || Time.time < oneShotEnd; } }

        public void Play()
        {
            if (!enabled || !gameObject.activeInHierarchy)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            playing = true;
        }

        public void Stop()
        {
            playing = false;
            oneShotEnd = 0f;
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null)
            {
                Debug.LogError("PlayOneShot was called with a null AudioClip.");
                return;
            }
            oneShotEnd = Mathf.Max(oneShotEnd, Time.time + clip.length);
        }
    }
}
