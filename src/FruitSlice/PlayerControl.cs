/*
 * Steers two child objects, left and Right, from skeleton joint data. Each frame it pauses the
 * game when no user is detected, slides this object sideways with the head joint, and turns each
 * side toward a direction taken from a pair of arm joints. A timed switch driven by Config.IsHuo
 * and Config.HuoCd swaps both sides between two looks: index 1 of Config.BoxSizes and Materials
 * while the switch is on, index 0 afterwards.
 */
using sl;
using UnityEngine;

namespace FruitSlice
{
    public class PlayerControl : MonoBehaviour
    {
        public static PlayerControl Instance;
        Transform left, right;
        public Vector3 leftTarget, rightTarget;
        public Vector3 leftOffset, rightOffset;
        Quaternion leftTargetRotation;
        Quaternion RightTargetRotation;
        public float smoothSpeed = 0.125f;     // 平滑移动的速度系数
        public float rotationSpeed = 5.0f;     // 平滑旋转的速度系数
        public float moveDistanceMultiplier = 10f; // 移动距离的系数
        GameObject leftHuo, rightHuo;
        BoxCollider leftBox, rightBox;
        Transform leftGuang, leftJiGuang, rightGuang, rightJiGuang;
        public Material[] Materials;
        /// <summary>
        /// Setup runs in Awake so that ResPoolManager.Init has filled its prefab lists before any
        /// Start runs. MyEffectManager.Start, for one, sizes its pools from Effects.Count.
        /// </summary>
        void Awake()
        {
            Instance = this;
            Config.InitData();
            ResPoolManager.Instance.Init();
            FruitManager.Instance.MyAwake();
            HalfFruitManager.Instance.MyAwake();
        }
        void Start()
        {
            // Transform.Find matches names exactly, so the children must be named left and Right.
            // If either is missing, the lookups below throw.
            left = this.transform.Find("left");
            right = this.transform.Find("Right");
            leftHuo = left.transform.Find("jianhuo").gameObject;
            rightHuo = right.transform.Find("jianhuo").gameObject;
            leftBox = left.GetComponent<BoxCollider>();
            rightBox = right.GetComponent<BoxCollider>();
            leftGuang = left.transform.Find("guang");
            leftJiGuang = left.transform.Find("jiguang");
            rightGuang = right.transform.Find("guang");
            rightJiGuang = right.transform.Find("jiguang");
            leftTarget = new Vector3(left.position.x, left.position.y, left.position.z);
            rightTarget = right.position;
        }
        /// <summary>
        /// Both swap methods index Config.BoxSizes and Materials directly, so each needs at least
        /// two entries.
        /// </summary>
        public void OnChangePlayer()
        {
            GameObjectTool.SetActiveSelf(leftHuo, true);
            GameObjectTool.SetActiveSelf(rightHuo, true);
            leftBox.size = Config.BoxSizes[1];
            rightBox.size = Config.BoxSizes[1];
            leftGuang.GetComponent<Renderer>().material = Materials[1];
            leftJiGuang.GetComponent<Renderer>().material = Materials[1];
            rightGuang.GetComponent<Renderer>().material = Materials[1];
            rightJiGuang.GetComponent<Renderer>().material = Materials[1];
        }
        public void OnOriginPlayer()
        {
            leftHuo.SetActive(false);
            rightHuo.SetActive(false);
            leftBox.size = Config.BoxSizes[0];
            rightBox.size = Config.BoxSizes[0];
            leftGuang.GetComponent<Renderer>().material = Materials[0];
            leftJiGuang.GetComponent<Renderer>().material = Materials[0];
            rightGuang.GetComponent<Renderer>().material = Materials[0];
            rightJiGuang.GetComponent<Renderer>().material = Materials[0];
        }



        /// <summary>
        /// True while the original look is showing, so each timed switch calls OnChangePlayer once
        /// and OnOriginPlayer once.
        /// </summary>
        bool huo = true;

        void Update()
        {
            if (ZEDGestureCheck.instance == null || !ZEDGestureCheck.instance.IsUserDetected)
                Config.PuaseGame = true;
            else
                Config.PuaseGame = false;
            // When the instance is null the default data is passed but never read, because
            // PuaseGame was just set true and UseShoulder returns before touching any joints.
            UseShoulder(ZEDGestureCheck.instance != null ? ZEDGestureCheck.instance.ObjectData : default(ObjectDataSDK));

            // While IsHuo is set, HuoCd counts down by frame time. Once it drops below zero, IsHuo
            // is cleared, and the block below restores the original look in the same frame and
            // refills HuoCd to 10.
            if (Config.IsHuo)
            {
                Config.HuoCd -= Time.deltaTime;
                if (huo)
                {
                    OnChangePlayer();
                    huo = false;
                }
                if (Config.HuoCd < 0)
                    Config.IsHuo = false;
            }
            if (!Config.IsHuo && Config.HuoCd < 0 && !huo)
            {
                OnOriginPlayer();
                Config.HuoCd = 10;
                huo = true;
            }
        }

        void FixedUpdate()
        {

        }
        private void UseShoulder(ObjectDataSDK body)
        {
            if (Config.PuaseGame || Config.IsGameOver)
            {
                GameObjectTool.SetActiveSelf(left.gameObject, false);
                GameObjectTool.SetActiveSelf(right.gameObject, false);
                return;
            }
            Config.PuaseGame = false;
            GameObjectTool.SetActiveSelf(left.gameObject, true);
            GameObjectTool.SetActiveSelf(right.gameObject, true);
            //头：3（0，1），脊椎中间4（2），左肩5（4），左肘6（6），左手7（8）,右肩12，右肘13，右手14
            Vector3 headPosition = body.skeletonJointPosition[3];
            // The head's x maps to -x*5 + 5.17, applied only when strictly between 3.17 and 7.17,
            // that is, for head x between -0.4 and 0.4. For example, x 0.2 gives 4.17, while x 0.5
            // gives 2.67 and leaves the position unchanged.
            if (-headPosition.x * 5f + 5.17f > 3.17f && -headPosition.x * 5f + 5.17f < 7.17f)
            {

                this.transform.position = new Vector3(-headPosition.x * 5f + 5.17f, this.transform.position.y, this.transform.position.z);
            }
            Vector3 leftPosition = body.skeletonJointPosition[6];
            Vector3 rightPosition = body.skeletonJointPosition[13];
            Vector3 BodyleftPosition = body.skeletonJointPosition[7];
            Vector3 BodyRightPosition = body.skeletonJointPosition[14];
            //计算左肩朝向
            Vector3 leftOrager = leftPosition - BodyleftPosition;
            // The left target faces along the vector from joint 7 to joint 6, and the right target
            // from joint 14 to joint 13, each with y negated.
            leftTargetRotation = Quaternion.LookRotation(new Vector3(leftOrager.x, -leftOrager.y, leftOrager.z));
            // Slerp with rotationSpeed * deltaTime eases toward the target instead of snapping. At
            // 5 and about 0.016 s per frame, it closes roughly 8% of the remaining angle each
            // frame.
            left.transform.rotation = Quaternion.Slerp(left.transform.rotation, leftTargetRotation, rotationSpeed * Time.deltaTime);
            //计算右
            Vector3 rightOrager = rightPosition - BodyRightPosition;
            RightTargetRotation = Quaternion.LookRotation(new Vector3(rightOrager.x, -rightOrager.y, rightOrager.z));
            right.transform.rotation = Quaternion.Slerp(right.transform.rotation, RightTargetRotation, rotationSpeed * Time.deltaTime);



        }

        void OnDestroy()
        {
        }
    }
}
