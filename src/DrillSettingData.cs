/*
 * Holds the current drill settings and runs the drill clock each frame. TranningData stores the
 * two durations in minutes and the two frequency values. StartTrainingCutdown then calls
 * GetMaxTrainingTime, which turns the minutes into the second totals that Update counts UnidiTime
 * and MultiTime up to while IsPlay2D or IsPlay3D is set. When a counter passes its total, Update
 * stops the drill through StopDrillBtn and zeroes both counters. Other scripts reach this shared
 * state through the static INSTANCE, and the same frame loop also finds and switches the two
 * MainScene panels and writes the time text.
 */
using tg42;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

//训练方案的设定
public class DrillSettingData : EnterGameStateAction
{
    /// <summary>
    /// Set in Awake, so the most recently awakened instance wins, and it stays null until some
    /// Awake has run.
    /// </summary>
    public static DrillSettingData INSTANCE;

    //当前需要的训练设置参数
    public UserDrillSetting curSetting;

    //空间频率描述
    public static string[] SpaceFrequencyStr = { "108*108像素", "98*98像素", "88*88像素", "78*78像素", "68*68像素", "58*58像素", "48*48像素" };

    //时间频率描述
    public static string[] FlickerFrequencyStr = { "1次/秒", "2次/秒", "3次/秒", "4次/秒", "5次/秒" };

    // 判断界面显示
    public GameObject UserListPlane, GameListPlane;

    public string PlayerID;

    public bool IsGamePlane;

    public int DrillTime2D;
    public int DrillTime3D;
    public int FlickerFrequency;
    public int SpatialFrequency;
    public bool IsPlay2D;
    public bool IsPlay3D;

    public bool IsPlayingGame;

    public bool IsStartTrain;
    public bool IsEndTrain;
    private string mGameId;
    public string GameId
    {
        set {
            mGameId = value;
        }
        get { return mGameId; }
    }

    private int mScore;
    public int Score
    {
        get { return mScore; }
        // Every assignment is pushed to TopListShow.inst when one exists, so setting the same
        // score again still refreshes the displayed text.
        set 
        {
            mScore = value;
            if(TopListShow.inst)
                TopListShow.inst.SetScoreText(mScore);
        }
    }

    public int SelPageIndex = 1;

    private void Awake()
    {
        SelPageIndex = 1;
        INSTANCE = this;
    }

    public bool IsCanEsc;

    public float UnidiTotalTime;
    public float UnidiTime;
    public float RealTime;
    public float UserTime;
    public float MultiTotalTime;
    public float MultiTime;

    public bool IsMultiEnd;
    public bool IsUnidiEnd;

    public Text UITime;

    public string DrillContent;

    public float manualOffsetY = 0.2f;

    private void Update()
    {
        // 获取当前场景
        Scene currentScene = SceneManager.GetActiveScene();


        if (currentScene.name == "MainScene")
        {
            // The panels are fetched again whenever either reference is missing, for example after
            // MainScene is reloaded. This relies on an object named UserListPage whose first two
            // children are the user list and the game list, in that order.
            if (UserListPlane == null || GameListPlane == null)
            {
                Debug.Log("正在获取片面");
                GameObject tempP = GameObject.Find("UserListPage");
                UserListPlane = tempP.transform.GetChild(0).gameObject;
                GameListPlane = tempP.transform.GetChild(1).gameObject;
            }
        }

        if (IsPlay2D || IsPlay3D)
        {

            IsPlayingGame = true;
            if (IsPlay2D)
            {
                // RealTime is shared by both branches, so with both flags set it gains two frame
                // times per frame. Example: DrillTime2D = 5 gives UnidiTotalTime = 300, and this
                // branch keeps counting until UnidiTime passes 300 s.
                if (RealTime <= UnidiTotalTime && UnidiTime <= UnidiTotalTime)
                {
                    RealTime += Time.deltaTime;
                    UnidiTime += Time.deltaTime;
                    IsUnidiEnd = false;
                }
                else
                {
                    UnitySingleton<UIHintPage>.Instance.ShowMessage("一维训练时间到了！");
                    IsUnidiEnd = true;
                    StopDrillBtn.inst.OnBtnStopDrill();
                    IsGamePlane = false;
                    // Either branch zeroes both counters, so ending one mode also restarts the
                    // other mode's count.
                    MultiTime = 0;
                    UnidiTime = 0;
                    IsMultiEnd = false;
                    IsUnidiEnd = false;

                }
            }

            if (IsPlay3D)
            {
                if (RealTime <= MultiTotalTime && MultiTime <= MultiTotalTime)
                {
                    RealTime += Time.deltaTime;
                    MultiTime += Time.deltaTime;
                    IsMultiEnd = false;
                }
                else
                {
                    UnitySingleton<UIHintPage>.Instance.ShowMessage("多维训练时间到了！");
                    StopDrillBtn.inst.OnBtnStopDrill();
                    IsMultiEnd = true;
                    IsGamePlane = false;
                    MultiTime = 0;
                    UnidiTime = 0;
                    IsMultiEnd = false;
                    IsUnidiEnd = false;

                }
            }
        }


        // This fires only when both counters exceed their totals in the same frame.
        if (UnidiTime > UnidiTotalTime && MultiTime > MultiTotalTime)
        {

            StopDrillBtn.inst.OnStopDrill();
            StopDrillBtn.inst.HideGameListPlane();
            IsUnidiEnd = false;
            IsMultiEnd = false;
        }




        // IsGamePlane is a one-shot request: BtnStopTrainingCutdown sets it, and it is cleared
        // here once the game list has been shown.
        if (IsGamePlane && currentScene.name == "MainScene")
        {
            OpenGamePlane();
            IsGamePlane = false;
        }


        UITime.text = "多维总时长：" + MultiTotalTime.ToString() + "s     一维总时长：" + UnidiTotalTime.ToString() + "s     多维训练时长：" + MultiTime.ToString() + "s     一维训练时长：" + UnidiTime.ToString() + "s";

        // IsCanEsc is true only between StartTrainingCutdown and either stop method, so Escape
        // does nothing outside a running countdown.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (IsCanEsc)
            {
                Debug.Log("打开返回按钮！");
                StopDrillBtn.inst.SetBackBtn(this.name);
            }

        }

        // IsStartTrain latches, so OnStartTrain is reported once per instance; this class never
        // clears it.
        if (IsPlayingGame && !IsStartTrain)
        {
            IsStartTrain = true;
            UnitySingleton<SQSeverDataManager>.Instance.OnStartTrain(UIUserListViewPage.INSTANCE.UserId);
        }






        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            manualOffsetY -= 0.1f;
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            manualOffsetY += 0.1f;
        }
    }



    //游戏时间计时
    private int trainingSecEvt = -1;
    /// <summary>
    /// Must run after TranningData, since it reads DrillTime2D and DrillTime3D. It rebuilds
    /// curSetting, stores the second totals (minutes times 60) and returns the sum of the minutes.
    /// Example: 5 and 10 give totals of 300 and 600 and return 15.
    /// </summary>
    public float GetMaxTrainingTime()
    {
        curSetting = new UserDrillSetting();
        curSetting.trainingTime = DrillTime2D;
        curSetting.dyTrainingTime = DrillTime3D;
        int oneTotalNum = INSTANCE.curSetting.trainingTime;
        int dyNum = INSTANCE.curSetting.dyTrainingTime;
        UnidiTotalTime = DrillTime2D * 60;
        MultiTotalTime = DrillTime3D * 60;
        Debug.Log("当前一维训练时间为::*+*+*+*+" + UnidiTotalTime.ToString());
        Debug.Log("当前多维训练时间为::*+*+*+*+" + MultiTotalTime.ToString());
        return (DrillTime2D + DrillTime3D);


    }

    /// <summary>
    /// Builds a fresh curSetting holding only SpatialFrequency, which replaces the one made by
    /// GetMaxTrainingTime, and returns that value unchanged.
    /// </summary>
    public int GetSpaceFrequencyIdx()
    {
        curSetting = new UserDrillSetting();
        curSetting.spaceFrequency = SpatialFrequency;
        return curSetting.spaceFrequency;
    }

    //开始游戏倒计时
    public void StartTrainingCutdown()
    {
        IsCanEsc = true;
        Debug.Log("start -- training");
        // The duration passed is the minute sum times 100, so 15 minutes gives 1500.
        // EndTrainingByTimeout runs when the event fires, and the returned id is kept so that both
        // stop methods can remove the event.
        trainingSecEvt = TimerManager.inst.AddNamedTimerEvent(
            this.gameObject,
            "universe_cutdown_event",
            INSTANCE.GetMaxTrainingTime() * 100,
            null,
            this.EndTrainingByTimeout,
            1,
            false);
    }

    public void TranningData(int drillTime2D, int drillTime3D, int flickerFrequency, int spatialFrequency)
    {
        this.DrillTime2D = drillTime2D;
        this.DrillTime3D = drillTime3D;
        this.FlickerFrequency = flickerFrequency;
        this.SpatialFrequency = spatialFrequency;
        Debug.Log(drillTime2D + " " + drillTime3D + " " + flickerFrequency + " " + spatialFrequency + "+/**+*+");
    }

    //退出正常训练结束游戏的停止倒计时
    public void StopTrainingCutdown()
    {
        RealTime = 0;
        IsCanEsc = false;
        TimerManager.inst.RemoveTimerEvent(trainingSecEvt);
        Debug.Log("end -- training by user click");
    }

    //按钮直接退出训练
    public void BtnStopTrainingCutdown()
    {
        // Same as StopTrainingCutdown, but it also raises IsGamePlane so that the next Update in
        // MainScene switches back to the game list.
        RealTime = 0;
        IsCanEsc = false;
        TimerManager.inst.RemoveTimerEvent(trainingSecEvt);
        IsGamePlane = true;
        Debug.Log("end -- training by user click");
    }

    //结束游戏倒计时会调用的事件
    private void EndTrainingByTimeout(Timer _timer)
    {
        Debug.Log("end -- training by timeout");
        UnitySingleton<PromptManager>.Instance.MaxXunLianPrompt();
        // ResetGameState only calls the inherited EnterGameState.
        INSTANCE.ResetGameState();//设置回等待状态
    }


    public void ResetGameState()
    {
        EnterGameState();
    }


    public void OpenGamePlane()
    {
        UserListPlane.SetActive(false);
        GameListPlane.SetActive(true);
    }
}
