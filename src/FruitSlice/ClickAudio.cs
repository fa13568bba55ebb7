/*
 * Plays one-shot sound effects for the fruit-slicing game through the AudioSource on this object,
 * taking each clip from the ResPoolManager singleton. Start must run before any Pay method, since
 * the source is only cached there.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FruitSlice
{
    public class ClickAudio : UnitySingleton<ClickAudio>
    {
        AudioSource mAudioSource;

        void Start()
        {
            mAudioSource = transform.GetComponent<AudioSource>();
        }

        public void PayStartClip()
        {
            mAudioSource.PlayOneShot(ResPoolManager.Instance.threeTime);
        }

        public void PayGameOverClip()
        {
            mAudioSource.PlayOneShot(ResPoolManager.Instance.gameover);
        }

        public void PayCutFruit()
        {
            mAudioSource.PlayOneShot(ResPoolManager.Instance.cutFruit);
        }

        public void PayBombClip()
        {
            mAudioSource.PlayOneShot(ResPoolManager.Instance.bomb);
        }
    }
}
