/*
 * Runs the bowling round as a state machine and acts as the event hub that the ball, pins, guides
 * and hand icons subscribe to. Update reads ZED gestures: a wrist raised in Normal fires
 * ReadyAction with the side, a wrist raised in Ready fires PlayAction, and a swipe up after the
 * game ends restarts it. Each handler here sets CurGameStatus; the ball fires ResultAction and
 * later NormalAction, which ends the game once no balls are left. Score, elapsed time and balls
 * left are mirrored to DrillSettingData and TopListShow.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace PlayBowing
{
    public class GameManager : UnitySingleton<GameManager>
    {
        [SerializeField]
        private GameObject mGameOver;
        [SerializeField]
        private GameObject mHintMsg;

        [SerializeField]
        private GameObject mEyeChooseGo;
        [SerializeField]
        private Button mEyeChooseBtn;

        #region ZED相关代码
        private ZEDManager zedManager;
        #endregion
        public enum GameStatus
        {
            Normal,
            Ready,
            Play,
            Result
        }

        public enum EyeChoose
        {
            Left,
            Right,
            All
        }

        /// <summary>
        /// Invoking one of these with no subscriber throws, so Start subscribes this class's own
        /// handlers and each event has at least one.
        /// </summary>
        public System.Action NormalAction;
        public System.Action ResultAction;
        public System.Action<bool> ReadyAction;
        public System.Action<int> PlayAction;
        public System.Action<bool> ChangeMatAction;


        private ZEDGestureCheck mZEDGestureCheck;
        /// <summary>
        /// Written only by the event handlers below.
        /// </summary>
        public GameStatus CurGameStatus { get; private set; }

        /// <summary>
        /// Set while a tween moves the ball or camera; it blocks gesture input here and hand
        /// following in the ball.
        /// </summary>
        private bool isMove = false;

        private bool isFinish = false;
        private int mScore;
        private float mTime;
        private int mBallCount;


        private float mChangeMatTm = 0f;
        private bool mIsRed = true;

        /// <summary>
        /// Seconds left on the countdown hint; -1 means no countdown is running.
        /// </summary>
        private float readyTm = -1f;

        private EyeChoose mCurEyeChoose;

        public void SetCurGameStatusToNormal()
        {
            NormalAction();
        }

        public int GetScore()
        {
            return mScore;
        }

        public void SetScore(int score)
        {
            mScore = score;

            // Every score change is copied to DrillSettingData.
            DrillSettingData.INSTANCE.Score = mScore;
        }

        public void AddScore(int score)
        {
            mScore += score;

            DrillSettingData.INSTANCE.Score = mScore;
        }

        public int GetBallCount()
        {
            return mBallCount;
        }

        public void SetBallCount(int ballCount)
        {
            mBallCount = ballCount;
            // TopListShow is optional; the display is updated only when an instance exists.
            if (TopListShow.inst) TopListShow.inst.SetBallText(this.mBallCount);
        }

        public void AddBallCount(int num = 1)
        {
            mBallCount += num;
            if (TopListShow.inst) TopListShow.inst.SetBallText(this.mBallCount);
        }

        public bool GetIsMove()
        {
            return isMove;
        }

        public void SetIsMove(bool b)
        {
            this.isMove = b;
        }

        // Use this for initialization
        void Start()
        {
            if (!mZEDGestureCheck) mZEDGestureCheck = ZEDGestureCheck.instance;

            if (!zedManager)
                zedManager = FindObjectOfType<ZEDManager>();
            if (zedManager) zedManager.OnZEDReady += OnZEDReady;

            NormalAction += OnNormal;
            ResultAction += OnResult;
            ReadyAction += OnReady;
            PlayAction += OnPlay;
            ChangeMatAction += OnChangeMat;

            isMove = false;

            // Starts from score 0, time 0 and ten balls.
            RestartGame();

            CurGameStatus = GameStatus.Normal;
            mIsRed = true;

            mHintMsg.SetActive(false);

            mEyeChooseBtn.onClick.AddListener(OnEyeChooseClick);

            if (TopListShow.inst)
            {
                TopListShow.inst.ShowRankListBtn();
                TopListShow.inst.ShowScoreGo();
                TopListShow.inst.ShowTimeGo();
                TopListShow.inst.ShowBallGo();

            }
        }

        /// <summary>
        /// zed准备事件
        /// </summary>
        void OnZEDReady()
        {
            mEyeChooseGo.SetActive(true);
        }

        // Update is called once per frame
        void Update()
        {
            // Without a detected user, Update does nothing: the clock, the countdown and colour
            // switching all stop.
            if (!mZEDGestureCheck || !mZEDGestureCheck.IsUserDetected) return;

            // While the hint shows, it displays the seconds rounded up (2.4 shows 3), and the rest
            // of Update waits until the hint hides.
            if (mHintMsg.activeSelf && readyTm > 0f && readyTm != -1f)
            {
                mHintMsg.GetComponentInChildren<Text>().text = Mathf.CeilToInt(readyTm) + "";
                readyTm -= Time.deltaTime;
                if (readyTm < 0f)
                {
                    readyTm = -1f;
                    mHintMsg.SetActive(false);
                }
                return;
            }

            // The clock runs only until the game finishes; after that, Update only checks for a
            // swipe up.
            if (!isFinish)
            {
                mTime += Time.deltaTime;
                if (TopListShow.inst) TopListShow.inst.SetTimeText(mTime);
            }
            else
            {
                if (mZEDGestureCheck.GetIsSwipeUp())
                {
                    RestartGame();
                }
                return;
            }

            // The left wrist is checked first, so raising both wrists picks the left side.
            if (CurGameStatus == GameStatus.Normal && !isMove)
            {
                if (mZEDGestureCheck.GetIsLeftWristUp())
                {
                    ReadyAction(true);
                }
                else if (mZEDGestureCheck.GetIsRightWristUp())
                {
                    ReadyAction(false);
                }
            }
            else if (CurGameStatus == GameStatus.Ready && !isMove)
            {
                // Either wrist launches the ball.
                if (mZEDGestureCheck.GetIsLeftWristUp() || mZEDGestureCheck.GetIsRightWristUp())
                {
                    PlayAction(0);
                }
            }

            // In All mode the colour flips every 20 seconds. Because of the early return above,
            // the timer does not count during the three-second hint.
            if (mCurEyeChoose == EyeChoose.All)
            {
                if (mChangeMatTm > 0f)
                {
                    mChangeMatTm -= Time.deltaTime;
                }
                else
                {
                    mChangeMatTm = 20f;
                    ChangeMatAction(!mIsRed);
                }
            }
        }

        /// <summary>完成游戏</summary>
        private void FinishGame()
        {
            // isFinish stops the clock and gesture play in Update until a swipe up.
            isFinish = true;
            // Needs a child named EndScoreText that has a Text component.
            mGameOver.transform.Find("EndScoreText").GetComponent<Text>().text = "" + mScore;
            mGameOver.SetActive(true);
        }

        private void RestartGame()
        {
            isFinish = false;
            mGameOver.SetActive(false);

            SetScore(0);
            mTime = 0f;
            if (TopListShow.inst) TopListShow.inst.SetTimeText(mTime);
            SetBallCount(10);
        }

        private void OnNormal()
        {
            CurGameStatus = GameStatus.Normal;

            // With ten balls, the tenth launch brings the count to 0 and its return to Normal ends
            // the game, unless a ten-pin result has added a ball back.
            if (mBallCount <= 0)
            {
                FinishGame();
            }
        }

        private void OnResult()
        {
            CurGameStatus = GameStatus.Result;
        }

        private void OnReady(bool isLeft)
        {
            CurGameStatus = GameStatus.Ready;
        }

        private void OnPlay(int guide)
        {
            CurGameStatus = GameStatus.Play;
            // Each launch uses up one ball.
            SetBallCount(mBallCount - 1);
        }

        private void OnChangeMat(bool isRed)
        {
            mIsRed = isRed;
        }

        /// <summary>
        /// Checks the three toggles in order. Left fires ChangeMatAction(false), so the ball turns
        /// blue; Right fires ChangeMatAction(true), so it turns red; All starts a 20-second flip
        /// timer. If no toggle is on, the eye choice stays as it was, but the hint still starts.
        /// </summary>
        private void OnEyeChooseClick()
        {
            if (mEyeChooseGo.transform.Find("toggles/Toggle_1").GetComponent<Toggle>().isOn)
            {
                mCurEyeChoose = EyeChoose.Left;

                ChangeMatAction(false);
            }
            else if (mEyeChooseGo.transform.Find("toggles/Toggle_2").GetComponent<Toggle>().isOn)
            {
                mCurEyeChoose = EyeChoose.Right;
                ChangeMatAction(true);
            }
            else if (mEyeChooseGo.transform.Find("toggles/Toggle_3").GetComponent<Toggle>().isOn)
            {
                mCurEyeChoose = EyeChoose.All;
                mChangeMatTm = 20f;
            }

            mEyeChooseGo.SetActive(false);
            mHintMsg.SetActive(true);

            // Starts the three-second countdown that Update reads.
            readyTm = 3f;
        }

        private void OnDestroy()
        {
            NormalAction -= OnNormal;
            ResultAction -= OnResult;
            ReadyAction -= OnReady;
            PlayAction -= OnPlay;
            if (zedManager)
                zedManager.OnZEDReady -= OnZEDReady;
        }
    }
}
