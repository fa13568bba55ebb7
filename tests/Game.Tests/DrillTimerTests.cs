/*
 * Drives the menu scene's drill launcher through the DrillSettingData singleton. Each test starts
 * a drill from the first list row, sets both limits in minutes and starts the countdown, then
 * toggles play flags and advances frames. Asserts read the log, on-screen texts and the
 * singleton's flags: one session record is written per drill, each game stops at its own limit,
 * and either of two public stop methods removes the countdown.
 */
using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DrillTimerTests : SceneTest
{
    const string Recorded = "训练已记录：张子轩";

    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before every test; the two frames
    /// let the scene start before any click.
    /// </summary>
    public DrillTimerTests() : base("menu")
    {
        Host.Frames(2);
    }

    static DrillSettingData Drill { get { return DrillSettingData.INSTANCE; } }
    /// <summary>
    /// Counts log lines with the given prefix; with Recorded it counts session records.
    /// </summary>
    int Count(string start) { return log.Count(l => l.StartsWith(start)); }

    /// <summary>张子轩 (row 0) starts a drill and the launcher sets its times and the countdown.</summary>
    static void StartDrill(int minutes2D, int minutes3D)
    {
        Host.Click(Host.Find("Menu/UserListPage/UserListViewPage/Content/Row0/Fold/StartBtn"));
        Host.Frames(2);
        Drill.DrillTime2D = minutes2D;
        Drill.DrillTime3D = minutes3D;
        Drill.StartTrainingCutdown();
    }

    [Fact]
    public void EachGameStopsAtItsLimitAndTheSessionIsRecordedOnce()
    {
        StartDrill(1, 1);
        Assert.True(On("Menu/UserListPage/GamePage"));
        Drill.IsPlay2D = true;
        Host.Frames(2);
        Assert.Equal(1, Count(Recorded));
        Assert.Contains("剩余次数：11", log.Single(l => l.StartsWith(Recorded)));
        // Two frames of play give 0.04 s, so each frame counts 0.02 s and a one-minute limit takes
        // 3000 frames.
        Assert.Equal("多维总时长：60s     一维总时长：60s     多维训练时长：0s     一维训练时长：0.04s", Text("DrillSettingData/UITime"));

        // Together with the earlier 2 frames this is 2992 frames, or 59.84 s, just under the
        // limit; the next 20 pass it, and UnidiTime is reset to 0.
        Host.Frames(2990);
        Assert.True(Drill.IsPlay2D);
        Assert.False(On("UIHintPage/Panel"));
        Host.Frames(20);
        Assert.False(Drill.IsPlayingGame);
        Assert.Equal("一维训练时间到了！", Text("UIHintPage/Panel/MessageText"));
        Assert.Equal(0f, Drill.UnidiTime);

        Drill.IsPlay3D = true;
        Host.Frames(2990);
        Assert.True(Drill.IsPlay3D);
        Host.Frames(20);
        Assert.False(Drill.IsPlay3D);
        Assert.Equal("多维训练时间到了！", Text("UIHintPage/Panel/MessageText"));
        // The second game stops at its own limit without writing another record.
        Assert.Equal(1, Count(Recorded));
        Assert.Empty(exceptions);
    }

    [Fact]
    public void PastBothLimitsTheDrillEndsAndTheNextGameIsANewSession()
    {
        StartDrill(1, 1);
        Drill.IsPlay2D = true;
        Host.Frames(2);
        // Play is stopped before both times are pushed past 60 s, so a single frame ends the drill
        // and returns to the user list.
        Drill.IsPlay2D = false;
        Drill.UnidiTime = 61;
        Drill.MultiTime = 61;
        Host.Frames(1);
        Assert.False(On("Menu/UserListPage/GamePage"));
        Assert.True(On("Menu/UserListPage/UserListViewPage"));
        Assert.False(Drill.IsStartTrain);

        Drill.UnidiTime = 0;
        Drill.MultiTime = 0;
        Drill.IsPlay3D = true;
        Host.Frames(2);
        // A game started after the drill has ended counts as a new session and writes a second
        // record.
        Assert.Equal(2, Count(Recorded));
        Assert.Empty(exceptions);
    }

    [Theory]
    [InlineData(null)]
    [InlineData("StopTrainingCutdown")]
    [InlineData("BtnStopTrainingCutdown")]
    public void TheNamedCountdownFiresUnlessRemoved(string stop)
    {
        StartDrill(1, 0);
        Drill.MultiTime = 30;
        // The stop method is looked up by name among the public methods and invoked on the
        // singleton.
        if (stop != null) typeof(DrillSettingData).GetMethod(stop).Invoke(Drill, null);
        // 4990 frames is 99.8 s and 5010 is 100.2 s, so the prompt must appear between them;
        // MultiTime drops from 30 to 0 only in the case without a stop.
        Host.Frames(4990);
        Assert.False(On("PromptManager/Prompt"));
        Host.Frames(20);
        Assert.Equal(stop == null, On("PromptManager/Prompt"));
        Assert.Equal(stop == null ? 0f : 30f, Drill.MultiTime);
        Assert.Equal(stop == null, log.Contains("end -- training by timeout"));
        Assert.Empty(exceptions);
    }

    /// <summary>Esc shows the back button only during the countdown; it stops the game and the game list reopens.</summary>
    [Fact]
    public void EscapeShowsTheBackButtonDuringTheCountdownAndItReopensTheGameList()
    {
        // Escape pressed before any drill has started must not show the back button.
        Run("key Escape");
        Assert.False(On("StopDrillBtn/BackBtn"));
        StartDrill(1, 1);
        Drill.IsPlay2D = true;
        Host.Frames(2);
        Run("call UIGamePage.OnBackPlane");
        Run("key Escape");
        Assert.True(On("StopDrillBtn/BackBtn"));
        Run("click StopDrillBtn/BackBtn");
        Run("frames 1");
        Assert.True(On("Menu/UserListPage/GamePage"));
        // Clicking back clears the play flags and the escape flag, and hides the button again.
        Assert.False(On("StopDrillBtn/BackBtn") || Drill.IsPlay2D || Drill.IsPlayingGame || Drill.IsCanEsc);
        Assert.Empty(exceptions);
    }

    [Theory]
    [InlineData("UpArrow", 0.1f)]
    [InlineData("DownArrow", 0.3f)]
    public void ArrowKeysMoveTheOffset(string key, float offset)
    {
        Host.Execute("key " + key, TextWriter.Null);
        Assert.Equal(offset, Drill.manualOffsetY, 4);
    }

    [Fact]
    public void ScoreShowsInTheHud()
    {
        var hud = new GameObject("TopListShow");
        var top = hud.AddComponent<TopListShow>();
        top.scoreText = new GameObject("ScoreText").AddComponent<Text>();
        top.rankListBtn = new GameObject("RankListBtn").AddComponent<Button>();
        // No frame passes before the check, so setting Score must update the text by itself.
        Drill.Score = 42;
        Assert.Equal("42", top.scoreText.text);
    }
}
