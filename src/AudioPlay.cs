using UnityEngine;


public class AudioPlay : MonoBehaviour
{
    public AudioSource bgm;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Only acts while bgm is inactive. It starts bgm when the SoundManager source is silent
        // and otherwise keeps it off.
        if (!bgm.gameObject.activeSelf)
        {
            if (UnitySingleton<SoundManager>.Instance.go)
            {
                if (!UnitySingleton<SoundManager>.Instance.go.GetComponent<AudioSource>().isPlaying)
                {
                    bgm.gameObject.SetActive(true);
                    bgm.Play();
                }
                else
                {
                    bgm.gameObject.SetActive(false);
                    bgm.Stop();
                }
            }

        }



    }
}
