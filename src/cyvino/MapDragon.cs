/*
 * Dragon marker on the map that turns to face the map player every frame. When the Player-tagged
 * collider touches it, it moves to the origin, mutes its AudioSource, loads its type into the
 * shared enemy data and sets GameController's IsFighting flag.
 */
using UnityEngine;

namespace cyvino
{
    /// <summary>
    /// 绑定给小地图上的Dragon，玩家踩到绑定Dragon的托盘会触发战斗
    /// </summary>
    public class MapDragon : MonoBehaviour
    {
        public EnemyData.DragonType dragonType;

        void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("Player"))
            {
                transform.position =  Vector3.zero;
                transform.GetComponent<AudioSource>().enabled = false;
                GameController.Instance.mEnemyData.InitData(dragonType);
                GameController.Instance.IsFighting = true;
            }
        }
        private void Update()
        {
            Quaternion rotation = Quaternion.LookRotation(GameController.Instance.mapPlayerController.GetPlayerGo().transform.position - this.transform.position);
            this.transform.rotation = rotation;
        }
    }
}
