using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The back/stop button of a drill. Esc shows it (SetBackBtn); clicking it stops the drill and
/// sends the user back to the game list.
/// </summary>
public class StopDrillBtn : MonoBehaviour
{
    public static StopDrillBtn inst;

    public Button backBtn;

    private void Awake()
    {
        inst = this;
    }

    void Start()
    {
        backBtn.onClick.AddListener(OnBackBtnClick);
    }

    private void OnBackBtnClick()
    {
        AudioMag.Instance().PlayAudio(AudioTypeEnum.Btn, "MenuSelectionButtonSoundEffects");
        OnBtnStopDrill();
    }

    /// <summary>
    /// Stops a running drill: both phases off, the countdown removed. The next drill records a
    /// new training session with the server.
    /// </summary>
    public void OnStopDrill()
    {
        DrillSettingData drill = DrillSettingData.INSTANCE;
        drill.IsPlay2D = false;
        drill.IsPlay3D = false;
        drill.IsPlayingGame = false;
        drill.IsStartTrain = false;
        drill.StopTrainingCutdown();
        backBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// Stops the running game by the button: both phases off, the countdown removed, and the game
    /// list reopens in MainScene. The training session stays the same.
    /// </summary>
    public void OnBtnStopDrill()
    {
        DrillSettingData drill = DrillSettingData.INSTANCE;
        drill.IsPlay2D = false;
        drill.IsPlay3D = false;
        drill.IsPlayingGame = false;
        drill.BtnStopTrainingCutdown();
        backBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// Leaves the game list for the user list (MainScene only: there the pages exist).
    /// </summary>
    public void HideGameListPlane()
    {
        DrillSettingData drill = DrillSettingData.INSTANCE;
        drill.IsGamePlane = false;
        if (drill.GameListPlane != null)
        {
            drill.GameListPlane.SetActive(false);
            drill.UserListPlane.SetActive(true);
        }
    }

    /// <summary>
    /// Shows the back/stop button; from is the name of the object that asked.
    /// </summary>
    public void SetBackBtn(string from)
    {
        Debug.Log("显示返回按钮：" + from);
        backBtn.gameObject.SetActive(true);
    }
}
