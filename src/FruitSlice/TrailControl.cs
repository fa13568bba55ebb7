/*
 * Turns a tracked body's hand movement into a slicing trail and fruit cuts. Each frame, Update
 * sets the pause flag from ZEDGestureCheck and passes the body data to UseShoulder, which projects
 * one joint to screen space and raises or lowers a press state with hysteresis. onDrawLine turns
 * the projected point back into world space, stores it in a ten-point buffer that the LineRenderer
 * draws, and raycasts from the camera through it. CutFruit scores what the ray hits, updates
 * lives, score and combo in Config, spawns pooled effects and returns the fruit to its pool.
 */
using System;
using UnityEngine;
using DG.Tweening;

namespace FruitSlice
{
    public class TrailControl : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake; if several instances wake, the last one is the one other code reaches.
        /// </summary>
        public static TrailControl Instance;

        private LineRenderer lineRenderer;

        private bool isCutting = false;
        /// <summary>
        /// True only during the frame a press starts: UseShoulder sets it, onDrawLine reads it, and
        /// UseShoulder clears it right after.
        /// </summary>
        private bool firstMouseDown = false;
        /// <summary>
        /// Press state kept between frames; while it is true, each new point extends the trail and
        /// is raycast.
        /// </summary>
        private bool mouseDown = false;

        public Camera mCamera;

        private int posCount = 0;
        private Vector3 head;
        private Vector3 last;
        private Vector3 rightWristPos;
        /// <summary>
        /// Screen-space position of the tracked joint, written by UseShoulder and read by
        /// onDrawLine.
        /// </summary>
        private Vector3 screenRighpos;
        /// <summary>
        /// Maximum length of the cut ray from the camera, so hits farther than this are ignored.
        /// </summary>
        public float rayDistance = 30;

        /// <summary>
        /// Selects which joint indices drive the trail: false reads 14, 13 and 16, true reads 7 and
        /// 6.
        /// </summary>
        public bool isLeft;
        /// <summary>
        /// Trail points fed to the LineRenderer; it always has ten entries, and once it is full the
        /// newest point is last.
        /// </summary>
        private Vector3[] positions = new Vector3[10];
        /// <summary>
        /// Hysteresis latch: a press can start only while it is true and a release only while it is
        /// false, so one raise of the hand gives one press.
        /// </summary>
        bool isUp = true;
        /// <summary>
        /// Awake runs before any Start or Update, so this config and manager setup is done before
        /// the first frame reads it.
        /// </summary>
        void Awake()
        {
            Instance = this;
            Config.InitData();
            ResPoolManager.Instance.Init();
            FruitManager.Instance.MyAwake();
            HalfFruitManager.Instance.MyAwake();

        }
        // Use this for initialization
        void Start()
        {
            lineRenderer = GetComponent<LineRenderer>();
            mouseDown = false;
            firstMouseDown = false;
        }

        // Update is called once per frame
        void Update()
        {
            // Pauses whenever the gesture source is absent or reports no user; UseShoulder then
            // returns early and the trail stops updating.
            if (ZEDGestureCheck.instance == null || !ZEDGestureCheck.instance.IsUserDetected)
            {
                Config.PuaseGame = true;
            }
            else
            {
                Config.PuaseGame = false;
            }

            if (ZEDGestureCheck.instance != null)
            {
                // Called even while paused, because UseShoulder checks the pause and game-over
                // flags itself.
                UseShoulder(ZEDGestureCheck.instance.ObjectData);
            }
        }
        private void UseShoulder(sl.ObjectDataSDK body)
        {
            if (Config.PuaseGame || Config.IsGameOver)
            {
                return;
            }
            if (!isLeft)
            {
                Vector3 pos = body.skeletonJointPosition[14];
                // The joint is mirrored on x, scaled by 20 and shifted down 6 on y at a fixed z
                // before projection; for example, pos (0.1, 0.5) becomes world point (-2, 4,
                // -5.89).
                screenRighpos = mCamera.WorldToScreenPoint(new Vector3(-pos.x*20f, 20*(pos.y)-6, -5.89f));
                rightWristPos = pos;
                Vector3 elbowPos = body.skeletonJointPosition[13];
                Vector3 rightShoulder = body.skeletonJointPosition[16];
                // A press starts when the joint at index 14 rises above the one at 13 while the
                // latch is up.
                if (rightWristPos.y > elbowPos.y && isUp)
                {
                    mouseDown = true;
                    firstMouseDown = true;
                    isUp = false;
                }
                // Release needs the joint to drop below index 16, not 13, so press and release use
                // separate heights.
                if (rightWristPos.y < rightShoulder.y && !isUp)
                {
                    mouseDown = false;
                    isUp = true;
                }

            }
            else
            {
                Vector3 pos = body.skeletonJointPosition[7];
                screenRighpos = mCamera.WorldToScreenPoint(new Vector3(-pos.x*20f, 20*(pos.y)-6, -5.89f));
                rightWristPos = pos;
                Vector3 elbowPos = body.skeletonJointPosition[6];
                // This side tests the same joint pair for press and release, so both flip at the
                // same height.
                if (rightWristPos.y > elbowPos.y && isUp)
                {
                    mouseDown = true;
                    firstMouseDown = true;
                    isUp = false;
                }
                if (rightWristPos.y < elbowPos.y && !isUp)
                {
                    mouseDown = false;
                    isUp = true;
                }
            }
            //当点点击的时候设置点的位置获取Ray
            onDrawLine();
            // Cleared after onDrawLine so the start-of-press branch runs for exactly one frame.
            firstMouseDown = false;
        }

        // 点击画线
        void onDrawLine()
        {
            // On the first frame head equals last, so the distance check below fails and nothing
            // is stored until the hand moves.
            if (firstMouseDown)                                 // 按下流程
            {
                posCount = 0;
                head = mCamera.ScreenToWorldPoint(screenRighpos);             // 拿到起始世界位置
                last = head;
            }

            if (mouseDown) {
                // ScreenToWorldPoint keeps the depth stored in screenRighpos, so this returns the
                // point that UseShoulder projected.
                head = mCamera.ScreenToWorldPoint(screenRighpos);
                // Moves of 0.01 units or less are dropped, so a still hand adds no points and
                // casts no rays.
                if (Vector3.Distance(head, last) > 0.01f)
                {
                    // posCount goes up after saving, so the first moving frame saves with count 0
                    // and fills the whole buffer.
                    savePosition(head);                         // 保存起始位置
                    posCount++;
                    onRayCast(head);                      // 相交投射检测

                }
                last = head;
            }
            else
            {
                // Releasing replaces the buffer with zero vectors, so the drawn line collapses to
                // one point until the next press.
                positions = new Vector3[10];
            }

            changePositions(positions);                         // 设置点的位置
        }

        void onRayCast(Vector3 worldPos)
        {
            // Converts back to screen space so the ray starts at the camera and passes through the
            // trail point.
            Vector3 mousePos = mCamera.WorldToScreenPoint(worldPos);
            RaycastHit hit;
            if (Physics.Raycast(mCamera.ScreenPointToRay(mousePos), out hit, rayDistance))
            {
                // Only the first collider along the ray is cut in a frame.
                CutFruit(hit.collider.gameObject);
                Debug.LogWarning("hits[i].collider.gameObject." + hit.collider.gameObject.name);
            }
        }

        void savePosition(Vector3 pos)
        {
            // Points are flattened to z = 0 before they are stored.
            pos.z = 0;
            // While the buffer fills, the new point is copied into every slot from posCount to the
            // end, so unused slots repeat the newest point; for example, posCount 3 writes slots 3
            // to 9.
            if (posCount <= 9)
            {
                for (int i = posCount; i < 10; i++)
                {
                    positions[i] = pos;
                }
            }
            else
            {
                // After ten points the buffer slides: each entry moves down one slot, the oldest
                // drops out and the new point goes into slot 9.
                for (int i = 0; i < 9; i++)
                {
                    positions[i] = positions[i + 1];
                }
                positions[9] = pos;
            }
        }
        
        /// <summary>
        /// Acts only on objects tagged PlayerFruit, and every such object is returned to the fruit
        /// pool at the end, whichever branch ran.
        /// </summary>
        private void CutFruit(GameObject other)
        {
            if (other.CompareTag("PlayerFruit"))
            {
                // Cutting the name at the first '(' makes a pooled copy compare equal to its
                // prefab's name.
                string result = other.transform.name.Substring(0, other.transform.name.IndexOf('('));//頂部炸彈  底部炸弹 底部炸弹(Clone)
                Debug.Log("result===" + result);
                // Matching the last prefab in fullFriuts costs one life and resets the combo
                // counter good to 0.
                if (result == ResPoolManager.Instance.fullFriuts[ResPoolManager.Instance.fullFriuts.Count - 1].name)
                {
                    UnitySingleton<ClickAudio>.Instance.PayBombClip();
                    Config.lifeNum -= 1;
                    Config.good = 0;
                    TopListShow.inst.LifeReduce(Config.lifeNum);
                    // Effect setup: take effect 10 from the pool; if none is free, instantiate the
                    // prefab, parent it under the effect manager, set its Effect type and register
                    // it in that type's pool so later lookups can reuse it.
                    GameObject effect = MyEffectManager.Instance.GeteffectFromPool(10);
                    if (effect == null)
                    {
                        effect = Instantiate(ResPoolManager.Instance.Effects[10]);
                        effect.transform.parent = MyEffectManager.Instance.Go.transform;
                        effect.AddComponent<Effect>().type = 10;
                        MyEffectManager.Instance.effectPools[10].Add(effect);
                    }
                    effect.GetComponent<Effect>().OnActivated();
                    effect.transform.position = new Vector3(other.transform.position.x, other.transform.position.y, other.transform.position.z);

                    // Game over fires only when lives reach exactly 0.
                    if (Config.lifeNum == 0)
                    {
                        GameView.Instance?.OnGameOver();
                    }



                }
                else if (result == ResPoolManager.Instance.fullFriuts[ResPoolManager.Instance.fullFriuts.Count - 2].name)
                {

                    // The second-to-last prefab gives a flat 20 points and leaves the combo
                    // counter unchanged.
                    UnitySingleton<ClickAudio>.Instance.PayCutFruit();
                    Config.Score += 20;
                    DrillSettingData.INSTANCE.Score = Config.Score;
                    GameObject effect = MyEffectManager.Instance.GeteffectFromPool(9);
                    if (effect == null)
                    {
                        effect = Instantiate(ResPoolManager.Instance.Effects[9]);
                        effect.transform.parent = MyEffectManager.Instance.Go.transform;
                        effect.AddComponent<Effect>().type = 9;
                        MyEffectManager.Instance.effectPools[9].Add(effect);
                    }
                    effect.GetComponent<Effect>().OnActivated();
                    effect.transform.position = new Vector3(other.transform.position.x, other.transform.position.y, other.transform.position.z);
                }
                else
                {
                    UnitySingleton<ClickAudio>.Instance.PayCutFruit();
                    // good counts consecutive ordinary cuts and is reset only by the last-prefab
                    // branch; cuts 1 to 5 give 5 to 9 points and every later cut gives 10, so
                    // three in a row add 5 + 6 + 7 = 18.
                    Config.good += 1;
                    Debug.Log(string.Format("Config.good====={0}", Config.good));
                    switch (Config.good)
                    {
                        case 1:
                            Config.Score += 5;
                            break;
                        case 2:
                            GameView.Instance?.OnShowG2();
                            Config.Score += 6;
                            break;
                        case 3:
                            GameView.Instance?.OnShowG3();
                            Config.Score += 7;
                            break;
                        case 4:
                            GameView.Instance?.OnShowG4();
                            Config.Score += 8;
                            break;
                        case 5:
                            GameView.Instance?.OnShowG5();
                            Config.Score += 9;
                            break;
                        case 0:

                            break;
                        default:
                            GameView.Instance?.OnShowG6();
                            Config.Score += 10;
                            break;
                    }
                    // Copied after every change so DrillSettingData holds the same total as
                    // Config.
                    DrillSettingData.INSTANCE.Score = Config.Score;
                    // Searches every entry except the last to find the index. The index picks the
                    // half-fruit effect and the pooled effect type, which defaults to 1.
                    for (int i = 0; i < ResPoolManager.Instance.fullFriuts.Count - 1; i++)
                    {
                        if (ResPoolManager.Instance.fullFriuts[i].name == result)//Apple(Clone)
                        {
                            // i is the prefab's index in fullFriuts and is reused as the
                            // half-fruit index.
                            HalfFruitManager.Instance.CreateEffect(i, other.transform);
                            int effectType = 1;
                            // Indices not listed here keep effect type 1.
                            switch (i)
                            {
                                case 0:
                                case 3:
                                case 9://"香梨", "青提", "猕猴桃
                                    effectType = 1;
                                    break;
                                case 8://"草莓"
                                    effectType = 2;
                                    break;
                                case 2:
                                case 4:
                                case 6://"菠萝", "橙子", "火龙果"
                                    effectType = 3;
                                    break;
                                case 16:
                                case 17:
                                case 18://"捣蛋2", "飞机", "捣蛋"
                                    effectType = 4;
                                    break;
                                case 1:
                                case 12:
                                case 19://"胡萝卜", "辣椒", "白菜"
                                    effectType = 5;
                                    break;
                                case 13:
                                case 14:
                                case 15://"扳手", "小扳手", "螺丝刀"
                                    effectType = 6;
                                    break;
                                case 5:
                                case 7:
                                case 10://"牛油果", "紫梨", "小番茄"
                                    effectType = 7;
                                    break;
                                case 11:
                                    // Besides choosing an effect, indices 11, 20 and 21 change
                                    // Config settings: CreateNum, or IsNormalSpeed with SpeedCd
                                    // set to 10.
                                    Config.CreateNum = 1;
                                    effectType = 5;
                                    break;
                                case 20:
                                    Config.IsNormalSpeed = 2;
                                    Config.SpeedCd = 10f;
                                    effectType = 8;
                                    break;
                                case 21:
                                    Config.IsNormalSpeed = 1;
                                    Config.SpeedCd = 10f;
                                    effectType = 8;
                                    break;
                                default:
                                    break;

                            }
                            GameObject effect = MyEffectManager.Instance.GeteffectFromPool(effectType);
                            if (effect == null)
                            {
                                effect = Instantiate(ResPoolManager.Instance.Effects[effectType]);
                                effect.transform.parent = MyEffectManager.Instance.Go.transform;
                                effect.AddComponent<Effect>().type = effectType;
                                MyEffectManager.Instance.effectPools[effectType].Add(effect);
                            }
                            effect.GetComponent<Effect>().OnActivated();
                            effect.transform.position = new Vector3(other.transform.position.x, other.transform.position.y, other.transform.position.z);
                            // Stops at the first name match.
                            break;
                        }
                    }
                }
                FruitManager.Instance.ReturnFruitToPool(other.gameObject);
            }
        }

       
        void changePositions(Vector3[] postions)
        {
            // Pushes the whole ten-point buffer to the LineRenderer on every frame that
            // UseShoulder gets this far.
            lineRenderer.SetPositions(postions);
        }




    }


}
