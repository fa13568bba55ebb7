/*
 * Plays the bowling sounds (the ball being released and the ball hitting the pins) as one-shot
 * clips on this object's AudioSource, reached through the UnitySingleton instance.
 */
using UnityEngine;

namespace PlayBowing
{
    /// <summary>
    /// 保龄球音效播放
    /// </summary>
    public class AudioManager : UnitySingleton<AudioManager>
    {
        [SerializeField]
        private AudioClip mPayBallClip, mCollisionBottlesClip;
        private AudioSource mAudioSource;
        private void Start()
        {
            // The AudioSource is looked up only once, in Start, so both play methods need Start to
            // have run first.
            mAudioSource = transform.GetComponent<AudioSource>();
        }
        /// <summary>
        /// 播放出球音效
        /// </summary>
        public void PayPayBallClip()
        {
            mAudioSource.PlayOneShot(mPayBallClip);
        }
        /// <summary>
        /// 播放球撞瓶音效
        /// </summary>
        public void PayCollisionBottlesClip()
        {
            mAudioSource.PlayOneShot(mCollisionBottlesClip);
        }
    }
}
