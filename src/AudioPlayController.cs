/*
 * Plays one of four clips through the AudioSource on this object; each public method assigns a
 * fixed array slot as the current clip and starts it again from the beginning.
 */
using UnityEngine;

public class AudioPlayController : MonoBehaviour
{
    //声音控制器
    //需要播放的音频片段
    public AudioClip[] audioClips;
    /// <summary>
    /// Null until Start runs, so the play methods must not be called before Start has found an
    /// AudioSource on this object.
    /// </summary>
    private AudioSource audioSource;


    void Start()
    {
        //获取音频组件
        audioSource = transform.GetComponent<AudioSource>();
    }

    /// <summary>
    /// 播放声音片段1
    /// </summary>
    public void _playAudioClip1()
    {
        // Each method uses a fixed index from 0 to 3, so audioClips needs four entries or the
        // later methods throw IndexOutOfRangeException.
        audioSource.clip = audioClips[0];
        audioSource.Play();
    }
    /// <summary>
    /// 播放声音片段2
    /// </summary>
    public void _playAudioClip2()
    {
        audioSource.clip = audioClips[1];
        audioSource.Play();
    }
    /// <summary>
    /// 播放声音片段3
    /// </summary>
    public void _playAudioClip3()
    {
        audioSource.clip = audioClips[2];
        audioSource.Play();
    }
    /// <summary>
    /// 播放声音片段4
    /// </summary>
    public void _playAudioClip4()
    {
        audioSource.clip = audioClips[3];
        audioSource.Play();
    }

}
