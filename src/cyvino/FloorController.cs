/*
 * Scrolls the floor's grid texture to make it flicker. The flicker rate and grid scale come from
 * DrillSettingData when it is present, and TimerManager calls FlickerGrid repeatedly at the chosen
 * rate.
 */
using tg42;
using UnityEngine;

namespace cyvino
{
    public class FloorController : MonoBehaviour
    {
        public float flickerFrequency = 3f; // 频闪频率
        public int gridScaleIdx;
        public int[] flickerList;
        public int filckerFlag;
        public MeshRenderer floorRdr;

        public Vector2[] gridUVList = new Vector2[7];

        void Start()
        {
            floorRdr = GetComponent<MeshRenderer>();
            flickerList = new int[7];
            for (int i = 0; i != flickerList.Length; i++)
            {
                // Index 0 maps to 1 Hz and index 6 to 7 Hz. A FlickerFrequency setting outside 0
                // to 6 throws on the lookup.
                flickerList[i] = i + 1;
            }

            if (DrillSettingData.INSTANCE != null)
            {
                //获取频闪频率
                Debug.Log(DrillSettingData.INSTANCE.FlickerFrequency);
                flickerFrequency = flickerList[DrillSettingData.INSTANCE.FlickerFrequency];
                //获取空间频率
                gridScaleIdx = DrillSettingData.INSTANCE.SpatialFrequency;
            }

            if (flickerFrequency > 0)
            {
                // The interval is the period. Example: 3 Hz gives about 0.333 s between calls.
                TimerManager.inst?.AddTimerEvent(gameObject, 1 / flickerFrequency,
                    null, FlickerGrid, uint.MaxValue, false);
            }
            SetGridUVScale(gridScaleIdx);
        }

        public void SetGridUVScale(int _idx)
        {
            floorRdr.material.SetTextureScale("_MainTex", gridUVList[_idx]);
        }

        //floorFlickerLoop 频闪
        private void FlickerGrid(Timer _timer)
        {
            // filckerFlag alternates the vertical offset between 0 and 0.5 on each call.
            floorRdr.material.SetTextureOffset("_MainTex", new Vector2(0, (filckerFlag % 2) * 0.5f));
            filckerFlag++;
        }
    }
}
