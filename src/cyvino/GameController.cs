/*
 * Central state holder for the game. It is reached through a lazily found singleton on the object
 * named "Controller", keeps score and elapsed time, and switches between map and fight scenes
 * through the IsFighting setter. Each frame it watches ZEDGestureCheck user detection and marks
 * the character missing after a timeout. While playing it forwards updates to the map or fight
 * controllers. When the game is over, it waits for a swipe up to restart. Missing-character, fight
 * and game-over states all decide the spline follower speed for the player and the camera.
 */
using System.Collections.Generic;
using Dreamteck.Splines;
using tg42;
using UnityEngine;
using UnityEngine.UI;

namespace cyvino
{
    // 所有状态变换，可以顺便播放声音
    public class GameController : MonoBehaviour
    {
        private static GameController instance;
        public static GameController Instance
        {
            get
            {
                // On first access the instance is found by object name; AddComponent is used only
                // when that object lacks the component. The lookup throws if no object named
                // "Controller" exists.
                if (instance == null)
                {
                    instance = GameObject.Find("Controller").GetComponent<GameController>();
                    if (instance == null)
                    {
                        instance = GameObject.Find("Controller").AddComponent<GameController>();
                    }
                }
                return instance;
            }
        }

        private GameController()
        {
        }

        private ZEDGestureCheck mZEDGestureCheck;
        // 是否3D
        public bool is3D = false;
        // 摄像机绑定的SplineFollower
        public Transform cameraTransform;
        public SplineFollower mCameraSplineFollower;
        // 是不是战斗场景
        private bool isFighting;
        // 战斗场景根物体
        public GameObject fightScene;
        // 地图场景根物体
        public GameObject mapScene;
        // 失败界面
        [HideInInspector]
        public GameObject failedUI;
        // 本次游戏分数
        [HideInInspector]
        public Text failedScoreTx;
        // 地图场景控制器
        [HideInInspector]
        public MapController mapController;
        // 战斗场景控制器
        [HideInInspector]
        public FightController fightController;
        // 地图场景人物控制器
        [HideInInspector]
        public MapPlayerController mapPlayerController;
        // 战斗场景人物控制器
        [HideInInspector]
        public FightPlayerController fightPlayerController;

        // 人物数据
        [HideInInspector]
        public PlayerData mPlayerData;

        // 怪物数据
        [HideInInspector]
        public EnemyData mEnemyData;

        // 当前分数
        private int mScore;
        public int GetScore()
        {
            return mScore;
        }
        public void SetScore(int score)
        {
            mScore = score;
            // The score is mirrored into DrillSettingData.INSTANCE on every change, so that
            // instance must exist before any score is set.
            DrillSettingData.INSTANCE.Score = mScore;
        }
        public void AddScore(int score)
        {
            mScore += score;
            DrillSettingData.INSTANCE.Score = mScore;
        }

        // 当前游戏时间（秒）
        private float mTime;
        private float restartTm = 0;

        // 是否是战斗
        public bool IsFighting
        {
            get { return isFighting; }
            set
            {
                // Scene switching runs only on an actual change, so assigning the current value
                // again does not re-enter or re-exit the fight.
                if (isFighting != value)
                {
                    isFighting = value;
                    if (isFighting)
                    {
                        EnterFightScene();
                    }
                    else
                    {
                        EixtFightScene();
                    }
                }
            }
        }
        // 是否暂停
        [HideInInspector]
        private bool isPause = false;
        public bool IsPause
        {
            get { return isPause; }
            set
            {
                if (isPause != value)
                {
                    isPause = value;
                }

            }
        }
        // 是否游戏结束
        [HideInInspector]
        private bool isGameOver = false;
        public bool IsGameOver
        {
            get { return isGameOver; }
            set
            {
                if (isGameOver != value)
                {
                    isGameOver = value;
                }

            }
        }

        // 人物消失
        [HideInInspector]
        private bool isCharacterMiss = false;
        public bool IsCharacterMiss
        {
            get { return isCharacterMiss; }
            set
            {
                if (isCharacterMiss != value)
                {
                    isCharacterMiss = value;
                    // A missing character hides whichever player is active. On the map it also
                    // stops both spline followers, so the track pauses while nobody is detected.
                    if (isCharacterMiss)
                    {
                        if (IsFighting)
                        {
                            fightPlayerController.HidePlayer();
                        }
                        else
                        {
                            mapPlayerController.HidePlayer();
                            mapController.SetSplineFollowerSpeed(0);
                            mCameraSplineFollower.followSpeed = 0;
                        }
                    }
                    else
                    {
                        if (IsFighting)
                        {
                            fightPlayerController.ShowPlayer();
                        }
                        else
                        {
                            mapPlayerController.ShowPlayer();
                            // 不在非出现状态，且不在游戏结束状态则继续前进
                            if (!IsGameOver)
                            {
                                mapController.SetSplineFollowerSpeed(Constants.SPLINE_FOLLOWER_SPEED);
                                mCameraSplineFollower.followSpeed = Constants.SPLINE_FOLLOWER_SPEED;
                            }
                            else
                            {
                                mapController.SetSplineFollowerSpeed(0);
                                mCameraSplineFollower.followSpeed = 0;
                            }
                        }
                    }
                }
            }
        }

        // 播放声效数据
        // 0 点击音 --暂时不用，ui模块自己的音
        // 1 鼠标经过 --暂时不用
        // 2 返回 --暂时不用
        // 3 通关/胜利 --暂时不用
        // 4 游戏失败
        // 5 打地鼠 --暂时不用
        // 6 倒计时
        // 7 投喂（攻击）
        // 8 投喂火（攻击药粒）
        // 9 投喂雷（攻击药粒）
        // 10 投喂毒（攻击药粒）
        // 11 受击
        // 12 吃药粒
        public List<AudioClip> audios;

        public List<GameObject> fightDragons;

        private void Awake()
        {
            if (instance != null && instance != this)
            {
                // A second controller destroys its own object, but the rest of Awake still runs
                // for it in that frame.
                Destroy(this.gameObject);
            }
            else
            {
                instance = this;
            }
            mapController = GetComponent<MapController>();
            fightController = GetComponent<FightController>();
            mapPlayerController = GetComponent<MapPlayerController>();
            // The fight player is found under fightScene by child name.
            fightPlayerController = fightScene.transform.Find("fightPlayer").GetComponent<FightPlayerController>();
            failedUI = GameObject.Find("Virtual Canvas").transform.Find("Failed").gameObject;
            failedScoreTx = failedUI.transform.Find("ThisScore/Text").GetComponent<Text>();
            mPlayerData = PlayerData.Instance;
            mEnemyData = EnemyData.Instance;
        }

        void Start()
        {
            if (!mZEDGestureCheck)
            {
                mZEDGestureCheck = ZEDGestureCheck.instance;
            }
            if (TopListShow.inst)
            {
                TopListShow.inst.ShowRankListBtn();
                TopListShow.inst.ShowScoreGo();
                TopListShow.inst.ShowTimeGo();
            }
            // Starting as missing hides the map player and keeps the followers stopped until a
            // user is detected. StartGame's SetCamera(false) then keeps the speed at 0 for the
            // same reason.
            IsCharacterMiss = true; // 默认人物不可见
            StartGame();
        }

        // 开始游戏
        private void StartGame()
        {
            SetScore(0);
            mTime = 0;
            // The backing field is written directly, so neither EnterFightScene nor EixtFightScene
            // runs here. The scene objects are set by hand on the next lines instead.
            isFighting = false;
            failedUI.SetActive(false);
            fightScene.SetActive(false);
            mapScene.SetActive(true);
            mPlayerData.ResetData();
            mEnemyData.Lv = 1;
            mapController.StartGame();
            SetCamera(false);
            mapPlayerController.IsFly = false;
            if (TopListShow.inst)
            {
                TopListShow.inst.SetTimeText(mTime);
            }
            PlayerRefreshBlood();
        }

        void Update()
        {
            if (mZEDGestureCheck && mZEDGestureCheck.IsUserDetected)
            {
                // IsCharacterMiss is set false only here, inside the detected branch, so whenever
                // it is false mZEDGestureCheck has been non-null. The game-over branch below
                // relies on that when it calls GetIsSwipeUp.
                noPlayerMaxTm = 0;
                IsCharacterMiss = false;
            }
            else
            {
                if (!IsCharacterMiss)
                {
                    noPlayerMaxTm += Time.deltaTime;
                    //超时则游戏人物消失
                    if (noPlayerMaxTm > Constants.NO_PLAYER_MAX_TIME)
                    {
                        IsCharacterMiss = true;
                    }
                }
            }


            // 游戏玩法
            if (!IsPause && !IsCharacterMiss)
            {
                if (IsGameOver)
                {
                    restartTm += Time.deltaTime;
                    // A restart needs both RESTART_TIME of visible, unpaused game-over time and a
                    // swipe up. restartTm is cleared after restarting, but it is not cleared if
                    // the player leaves before swiping.
                    if (restartTm > Constants.RESTART_TIME && (mZEDGestureCheck.GetIsSwipeUp()))
                    {
                        ReStartGame();
                        restartTm = 0;
                    }
                }
                else
                {
                    // Elapsed time stops during pause, while the character is missing, and after
                    // game over.
                    mTime += Time.deltaTime;
                    if (TopListShow.inst)
                    {
                        TopListShow.inst.SetTimeText(mTime);
                    }
                    if (IsFighting)
                    {
                        fightController.OnUpdate();

                        if (mZEDGestureCheck && mZEDGestureCheck.IsUserDetected)
                        {
                            //只有检测到人才能移动
                            fightPlayerController.OnUpdate(); // 应该眼睛消失后才可以移动位置，但是策划想要有初期体验
                        }
                    }
                    else
                    {
                        mapController.OnUpdate();
                        mapPlayerController.OnUpdate();
                    }
                }

            }

        }

        //是否检测到人 
        private float noPlayerMaxTm = 0;


        // 切换摄像机
        public void SetCamera(bool isFight)
        {
            if (isFight)
            {
                // 不能用transform，MapController会发生炸裂
                if (is3D)
                {
                    // Fight views use fixed world positions and rotations, one per 3D mode, and
                    // stop the followers so the camera stays put during the fight.
                    cameraTransform.position = new Vector3(0.8499985f, 1.6f, -723.0f);
                    cameraTransform.rotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
                }
                else
                {
                    cameraTransform.position = new Vector3(0.8499985f, 3.48f, -723.36f);
                    cameraTransform.rotation = Quaternion.Euler(13.433f, 0.0f, 0.0f);
                }
                mapController.SetSplineFollowerSpeed(0);
                mCameraSplineFollower.followSpeed = 0;
            }
            else
            {
                // For the map the local pose is zeroed so the camera sits exactly at its parent's
                // pose. Movement resumes only when the character is visible.
                cameraTransform.localPosition = Vector3.zero;
                cameraTransform.localEulerAngles = Vector3.zero;
                mapController.SetSplineFollowerSpeed(isCharacterMiss ? 0 : Constants.SPLINE_FOLLOWER_SPEED);
                mCameraSplineFollower.followSpeed = isCharacterMiss ? 0 : Constants.SPLINE_FOLLOWER_SPEED;
            }

        }

        /// <summary>
        /// 进入战斗场景
        /// </summary>
        void EnterFightScene()
        {
            fightScene.SetActive(true);
            mapScene.SetActive(false);
            // StartFight runs before the camera switch, with the fight scene already active.
            fightController.StartFight();
            SetCamera(true);
        }
        /// <summary>
        /// 退出战斗场景
        /// </summary>
        void EixtFightScene()
        {
            mapScene.SetActive(true);
            fightScene.SetActive(false);
            SetCamera(false);
            // 判斷死者是否播飞翔動畫
            mapPlayerController.PlayAnimal("Fly", mapPlayerController.IsFly);
        }

        // 游戏结束
        public void GameOver()
        {
            Debug.Log("游戏结束！！");
            IsGameOver = true;
            failedUI.SetActive(true); // 调出失败界面显示分数
            // The 3D layout has a second score text that is filled the same way.
            failedScoreTx.text = mScore + "";
            if (is3D)
            {
                failedUI.transform.Find("ThisScore2/Text").GetComponent<Text>().text = mScore + "";
            }
            // Stopping the followers keeps the map from advancing behind the failed screen. Update
            // also stops counting time once IsGameOver is set.
            mapController.SetSplineFollowerSpeed(0);
            mCameraSplineFollower.followSpeed = 0;
        }

        // 重新开始游戏
        public void ReStartGame()
        {
            Debug.Log("重新开始！！");
            // IsGameOver is cleared before StartGame. StartGame itself resets score, time, scenes,
            // player data and enemy level.
            IsGameOver = false;
            StartGame();
        }

        internal void PlayerRefreshBlood()
        {
            mapPlayerController.RefreshBoold();
            // The fight health bar is refreshed only while fighting. The map bar is always
            // refreshed.
            if (isFighting)
            {
                fightPlayerController.RefreshBoold();
            }
        }
    }
}
