using UnityEngine;

/// <summary>
/// Plays short UI sounds. Clips are loaded from Resources/Audio by name and played once on the
/// AudioSource of this object.
/// </summary>
public class AudioMag : MonoBehaviour
{
    private static AudioMag ins;
    private AudioSource source;

    /// <summary>
    /// The scene's AudioMag; if there is none, a new object "AudioMag" with an AudioSource is made.
    /// </summary>
    public static AudioMag Instance()
    {
        if (ins == null)
        {
            ins = FindObjectOfType<AudioMag>();
            if (ins == null)
            {
                GameObject go = new GameObject("AudioMag");
                go.AddComponent<AudioSource>();
                ins = go.AddComponent<AudioMag>();
            }
        }
        return ins;
    }

    /// <summary>
    /// Loads Resources/Audio/clipName and plays it once.
    /// </summary>
    public void PlayAudio(AudioTypeEnum type, string clipName)
    {
        if (source == null)
        {
            source = GetComponent<AudioSource>();
            if (source == null)
                source = gameObject.AddComponent<AudioSource>();
        }
        AudioClip clip = Resources.Load<AudioClip>("Audio/" + clipName);
        source.PlayOneShot(clip);
    }
}
