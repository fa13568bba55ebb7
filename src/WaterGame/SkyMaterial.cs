/*
 * Changes the sky, the road materials and a matching particle effect at random while a round runs.
 * Update adds frame time, and once GameData.changeTime (60 seconds) has passed it picks one index.
 * That index selects the sky material, the road material and at most one effect, and then the
 * timer restarts. The scene name decides whether the sky is set on this object's Skybox or on the
 * two stereo camera skyboxes found in Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace WaterGame
{
    public class SkyMaterial : MonoBehaviour
    {
        /// <summary>
        /// 存储天空盒的材质
        /// </summary>
        public Material[] materials;
        private float time = 0;//计时器
        private Skybox sk;//用于获取天空盒的材质
        private Skybox cameraR;
        private Skybox cameraL;
        /// <summary>
        /// 存储给指定的天空盒材质播放的粒子特效
        /// </summary>
        public GameObject[] effects;
        public Material[] daoluMaterials;
        public Material mm;
        public Renderer mMeshRenderer;
        // Use this for initialization
        void Start()
        {
            sk = GetComponent<Skybox>();
            // Outside the WaterSlide scene the stereo camera children must exist under this
            // object, or Find returns null and the GetComponent call throws.
            if (SceneManager.GetActiveScene().name!="WaterSlide")
            {
                cameraR = transform.Find("Stereoscopic Main Camera/Camera R").GetComponent<Skybox>();
                cameraL = transform.Find("Stereoscopic Main Camera/Camera L").GetComponent<Skybox>();
            }          
        }
        // Update is called once per frame
        void Update()
        {
            // The timer is held rather than cleared while the round is over, so it resumes from
            // the time already counted.
            if (GameData.GameOver == true)//当游戏结束的时候停止运转
            {
                return;
            }
            time += Time.deltaTime;
            if (time > GameData.changeTime)
            {
                // The integer overload excludes the upper bound, so with six materials the index
                // runs from 0 to 5, one for each case below. A larger index changes the sky but
                // matches no case.
                int index = Random.Range(0, materials.Length);//生成一个随机数

                CloseEffect();//确保每次切换天空盒材质时粒子特效都被关闭

                if (SceneManager.GetActiveScene().name=="WaterSlide")//当场景为普通滑滑梯时，设置天空盒的材质
                {
                    sk.material = materials[index];
                }
                else
                {
                    cameraR.material = materials[index];
                    cameraL.material = materials[index];
                }

                //给指定的天空盒材质开启粒子系统
                switch (index)
                {
                    case 0:
                        effects[0].SetActive(true);
                        mMeshRenderer.materials[0].CopyPropertiesFromMaterial(daoluMaterials[0]);
                        mMeshRenderer.materials[1].CopyPropertiesFromMaterial(mm);
                        break;
                    case 1:
                        mMeshRenderer.materials[0].CopyPropertiesFromMaterial(daoluMaterials[1]);
                        mMeshRenderer.materials[1].CopyPropertiesFromMaterial(mm);
                        break;
                    case 2:
                        effects[1].SetActive(true);
                        mMeshRenderer.materials[0].CopyPropertiesFromMaterial(daoluMaterials[2]);
                        mMeshRenderer.materials[1].CopyPropertiesFromMaterial(mm);
                        break;
                    case 3:
                        effects[3].SetActive(true);
                        mMeshRenderer.materials[0].CopyPropertiesFromMaterial(daoluMaterials[3]);
                        mMeshRenderer.materials[1].CopyPropertiesFromMaterial(mm);
                        break;
                    case 4:
                        mMeshRenderer.materials[0].CopyPropertiesFromMaterial(daoluMaterials[4]);
                        mMeshRenderer.materials[1].CopyPropertiesFromMaterial(mm);
                        break;
                    case 5:
                        effects[2].SetActive(true);
                        mMeshRenderer.materials[0].CopyPropertiesFromMaterial(daoluMaterials[5]);
                        mMeshRenderer.materials[1].CopyPropertiesFromMaterial(mm);
                        break;
                }
                time = 0;//计时器归零
            }
        }

        /// <summary>
        /// 将多有的粒子特效全部关闭
        /// </summary>
        void CloseEffect()
        {
            // This runs before the new index is applied, so the previous period's effect is hidden
            // even when the new case turns none on. Every entry of effects must be assigned.
            for (int i = 0; i < effects.Length; i++)
            {
                effects[i].gameObject.SetActive(false);
            }
        }
    }
}
