/*
 * Singleton component that plays four serialized clips as one-shots through the AudioSource on its
 * own object, so overlapping calls layer their sounds instead of cutting each other off.
 */
using UnityEngine;

namespace WaterGame
{
    /// <summary>
    /// 游戏音效播放
    /// </summary>
    public class AudioManager : UnitySingleton<AudioManager>
    {
        [SerializeField]
        private AudioClip mobsClip, mGoldClip, gameoverClip, mThreeTimeClip;
        private AudioSource mAudioSource;
        private void Start()
        {
            // The source is fetched in Start, so the Pay methods fail if they are called before
            // Start has run or if this object has no AudioSource.
            mAudioSource = transform.GetComponent<AudioSource>();
        }
        /// <summary>
        /// 播放开始音效
        /// </summary>
     public void PayStartClip()
        {
            mAudioSource.PlayOneShot(mThreeTimeClip);
        }
        /// <summary>
        /// 播放游戏结束音效
        /// </summary>
        public void PayGameOverClip()
        {
            mAudioSource.PlayOneShot(gameoverClip);
        }
        /// <summary>
        /// 播放障碍物碰撞音效
        /// </summary>
        public void PayObsClip()
        {
            mAudioSource.PlayOneShot(mobsClip);
        }
        /// <summary>
        /// 播放口袋中获得金币音效
        /// </summary>
        public   void PayGoldClip()
        {
            mAudioSource.PlayOneShot(mGoldClip);
        }
        private void OnDestroy()
        {
        }
    }
}
