/*
 * Scrolls three map segments backward along z each physics step unless the game is paused or over,
 * at the speed Config.moveSpeed holds for index Config.IsNormalSpeed, and moves any segment past z
 * -800 to 760 units beyond the segment it trails.
 */
using UnityEngine;

namespace FruitSlice
{
    public class MapControl : MonoBehaviour
    {
        public Transform map0, map1, map2;
        private float camreZ = -800;

        private void Start()
        {

        }

        private void FixedUpdate()
        {
            if (Config.PuaseGame || Config.IsGameOver)
                return;
            //速度回归
            if (Config.IsNormalSpeed > 0)
            {
                // A nonzero speed index holds only until SpeedCd drops below zero. The refill to
                // 10 readies the countdown for the next time the index is raised.
                Config.SpeedCd -= Time.deltaTime;
                if (Config.SpeedCd < 0)
                {
                    Config.SpeedCd = 10;
                    Config.IsNormalSpeed = 0;
                }
            }
            map0.Translate(Vector3.back * Time.fixedDeltaTime * Config.moveSpeed[Config.IsNormalSpeed]);
            map1.Translate(Vector3.back * Time.fixedDeltaTime * Config.moveSpeed[Config.IsNormalSpeed]);
            map2.Translate(Vector3.back * Time.fixedDeltaTime * Config.moveSpeed[Config.IsNormalSpeed]);
            // Each segment follows a fixed one: map0 after map2, map1 after map0, map2 after map1.
            // For example, with map2 at z 700, a map0 that has passed -800 jumps to 1460.
            if (map0.position.z < camreZ)
                map0.position = new Vector3(map0.position.x, map0.position.y, map2.position.z + 760);
            if (map1.position.z < camreZ)
                map1.position = new Vector3(map1.position.x, map1.position.y, map0.position.z + 760);
            if (map2.position.z < camreZ)
                map2.position = new Vector3(map2.position.x, map2.position.y, map1.position.z + 760);
        }
    }
}
