/*
 * Flying sword pickup that remembers its starting world position in Awake.
 */
using UnityEngine;

namespace cyvino
{
    /// <summary>
    /// 绑定给托盘上的飞剑，玩家踩到飞剑会获得飞行技能
    /// </summary>
    public class Sword : MonoBehaviour
    {
        //飞行技能持续时间
        public float holdTime;

        Vector3 initPos;

        void Awake()
        {
            initPos = transform.position;
        }

        void Start()
        {
            
        }

        void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("Player"))
            {
                // On touch it drops to y 0 at its start x and z. The fly time is set before IsFly,
                // so the countdown starts from holdTime. When flight ends, the IsFly setter calls
                // ResetPos to restore the full start position.
                transform.position = new Vector3(initPos.x, 0, initPos.z);
                GameController.Instance.mapPlayerController.PlayAudio(GameController.Instance.audios[(int)AudioType.feixing]);
                GameController.Instance.mapPlayerController.SetFlyTimeLeft(holdTime);
                GameController.Instance.mapPlayerController.IsFly = true;
            }
        }

        public void ResetPos() {
            transform.position =initPos ;
        }
    }
}
