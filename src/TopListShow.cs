using System.Collections.Generic;
using Scripts.Common;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-game HUD: score, time, ball count, life icons and the leaderboard button. Each part is
/// hidden until its game shows it.
/// </summary>
public class TopListShow : MonoBehaviour
{
    public static TopListShow inst;

    public GameObject scoreGo;
    public GameObject timeGo;
    public GameObject ballGo;
    public GameObject lifeGo;
    public Text scoreText;
    public Text timeText;
    public Text ballText;
    public List<GameObject> lifeList;
    public Button rankListBtn;

    //当前显示的分数，打开排行榜时用
    private int score;

    private void Awake()
    {
        inst = this;
    }

    void Start()
    {
        rankListBtn.onClick.AddListener(OnRankListBtn);
    }

    public void SetScoreText(int score)
    {
        this.score = score;
        scoreText.text = score.ToString();
    }

    /// <summary>
    /// Shows the time in whole seconds.
    /// </summary>
    public void SetTimeText(float time)
    {
        timeText.text = ((int)time).ToString();
    }

    public void SetBallText(int ballCount)
    {
        ballText.text = ballCount.ToString();
    }

    /// <summary>
    /// Shows the first `lives` icons of lifeList and hides the rest.
    /// </summary>
    public void LifeReduce(int lives)
    {
        for (int i = 0; i < lifeList.Count; i++)
        {
            lifeList[i].SetActive(i < lives);
        }
    }

    public void ShowRankListBtn()
    {
        rankListBtn.gameObject.SetActive(true);
    }

    public void ShowLife()
    {
        lifeGo.SetActive(true);
    }

    public void ShowScoreGo()
    {
        scoreGo.SetActive(true);
    }

    public void ShowTimeGo()
    {
        timeGo.SetActive(true);
    }

    public void ShowBallGo()
    {
        ballGo.SetActive(true);
    }

    /// <summary>
    /// Pauses the game and asks for page 1 of the leaderboard (5 rows) with the current score.
    /// RankController sets the time scale back to 1 when the board is closed.
    /// </summary>
    private void OnRankListBtn()
    {
        AudioMag.Instance().PlayAudio(AudioTypeEnum.Btn, "MenuSelectionButtonSoundEffects");
        Time.timeScale = 0;
        RankController.Instance.ReqRankList(DrillSettingData.INSTANCE.GameId, 1, 5, score);
    }
}
