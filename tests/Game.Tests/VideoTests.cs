/*
 * Tests for the video drill page of the menu scene. NewProgram runs before the scene opens: it
 * sets the private static Isinit to true and videoDrillTime to 0, so each test starts like a fresh
 * program. The constructor points Application.dataPath at a temporary folder with VideosRS and
 * VideosSY files, and Dispose deletes that folder after the scene closes. Tests open a window
 * through the top menu, read the listed names from both the wm and fm layouts, and check playback
 * and the remaining-time display.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Example;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class VideoTests : SceneTest
{
    const string Page = "Menu/VideoDrillPage";
    const string Rows = "/wm/videoList/Scroll View/Viewport/Content";
    /// <summary>
    /// A new Guid per test instance gives each test its own video folder, so no test sees files
    /// from another.
    /// </summary>
    readonly string data = Path.Combine(Path.GetTempPath(), "videos-" + Guid.NewGuid().ToString("N"));

    public VideoTests() : base("menu", NewProgram)
    {
        Host.Frames(2);
        // The data path is set after the scene's first frames and before the video page is first
        // opened, which is when the folders are read.
        Application.dataPath = data;
        Files("VideosRS", "bird.mp4", "fish.mov", "notes.txt");
        Files("VideosSY", "stars.mp4");
    }

    /// <summary>A new program: the page's lists are static and the first start reads the folders.</summary>
    static void NewProgram()
    {
        // Isinit is private and static, so reflection is used to set it.
        typeof(UIVideoPage).GetField("Isinit", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
        UIVideoPage.videoDrillTime = 0;
    }

    public override void Dispose()
    {
        base.Dispose();
        Directory.Delete(data, true);
    }

    void Files(string folder, params string[] names)
    {
        Directory.CreateDirectory(Path.Combine(data, folder));
        foreach (var name in names) File.WriteAllText(Path.Combine(data, folder, name), "");
    }

    static void Click(string path) { Host.Click(Host.Find(path)); Host.Frames(1); }
    static MediaPlayer Player { get { return Host.Find(Page + "/AVProPlayer").GetComponent<MediaPlayer>(); } }

    static string[] Names(string window, string layout = "wm")
    {
        // Rows names the wm layout, and Replace swaps its "/wm/" segment so that "fm" reads the
        // same list in the other layout.
        var content = Host.Find(Page + "/" + window + Rows.Replace("/wm/", "/" + layout + "/")).transform;
        return Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).Find("nameText").GetComponent<Text>().text).ToArray();
    }

    static void OpenWindow(string window)
    {
        Click("Menu/BG/TopPanelBtn/VideoDrillBtn");
        Click(Page + "/AllDrillVideo/" + window + "Item/Button");
    }

    [Fact]
    public void AVideoPlaysUntilTheTimeRunsOut()
    {
        // The cursor is hidden first so the end of the test can see it shown again. With 90
        // seconds left, the window shows "2" minutes.
        Cursor.visible = false;
        UIVideoPage.videoDrillTime = 90;
        OpenWindow("SY");
        Assert.Equal(new[] { "stars" }, Names("VideoPlayPageSY"));
        Assert.Equal(new[] { "stars" }, Names("VideoPlayPageSY", "fm"));
        Assert.Equal("2", Host.Find(Page + "/VideoPlayPageSY/wm/videoList/videoDrillTimeInput").GetComponent<InputField>().text);

        Click(Page + "/VideoPlayPageSY" + Rows + "/VideoItem(Clone)/playBtn");
        // The player gets the full path in VideosSY. Names are listed without their extension, and
        // notes.txt is not listed.
        Assert.Equal(Path.Combine(data, "VideosSY", "stars.mp4"), Player.m_VideoPath);
        Assert.True(Player.Control.IsPlaying());
        Assert.Equal("stars", Text(Page + "/VideoPlayPageSY/wm/currentPlayingName"));

        // The time runs out between frame 4490 and frame 4510. The player then stops, the page
        // closes and the user list returns with the time-up hint.
        Host.Frames(4490);
        Assert.True(On(Page));
        Host.Frames(20);
        Assert.False(Player.Control.IsPlaying());
        Assert.False(On(Page));
        Assert.False(Host.Find(Page + "/VideoPlayPageSY/wm").activeSelf);
        Assert.True(On("Menu/UserListPage/UserListViewPage"));
        Assert.False(Host.Find("Menu/BG/TopPanelBtn/VideoDrillBtn/IsChoose").activeSelf);
        Assert.Equal("训练时长到了！", Text("HintTextController/HintText"));
        Assert.True(Cursor.visible);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void ALaterStartKeepsTheSavedListsAndRefreshReadsTheFolder()
    {
        OpenWindow("RS");
        Assert.Equal(new[] { "bird", "fish" }, Names("VideoPlayPageRS"));
        Assert.Equal(new[] { "bird", "fish" }, Names("VideoPlayPageRS", "fm"));
        // Once fish.mov is deleted and MainScene reloaded, the list still shows fish because the
        // saved lists are kept. Only ReLoadBtn rereads the folder, and it updates both layouts.
        File.Delete(Path.Combine(data, "VideosRS", "fish.mov"));
        SceneManager.LoadScene("MainScene");
        Host.Frames(2);
        OpenWindow("RS");
        Assert.Equal(new[] { "bird", "fish" }, Names("VideoPlayPageRS"));

        Click(Page + "/VideoPlayPageRS/wm/videoList/ReLoadBtn");
        Assert.Equal(new[] { "bird" }, Names("VideoPlayPageRS"));
        Assert.Equal(new[] { "bird" }, Names("VideoPlayPageRS", "fm"));
        Assert.Empty(exceptions);
    }

    [Theory]
    [InlineData("RS", 0f, "0")]
    [InlineData("RS", 0.5f, "1")]
    [InlineData("SY", 120f, "3")]
    [InlineData("SY", 125f, "3")]
    public void TheWindowShowsTheMinutesLeft(string window, float seconds, string minutes)
    {
        // The cases: 0 seconds shows "0", 0.5 shows "1", and both 120 and 125 show "3".
        UIVideoPage.videoDrillTime = seconds;
        OpenWindow(window);
        Assert.Equal(minutes, Host.Find(Page + "/VideoPlayPage" + window + "/wm/videoList/videoDrillTimeInput").GetComponent<InputField>().text);
    }

    [Fact]
    public void WithoutTimePlayAsksForATopUpAndBackReturnsToTheList()
    {
        OpenWindow("RS");
        // With no drill time left, play must show the top-up hint, set no video path and leave
        // IsStart false. backBtn then returns to the user list with the video button not chosen.
        Click(Page + "/VideoPlayPageRS" + Rows + "/VideoItem(Clone)/playBtn");
        Assert.Equal("训练时长不足，请先充值！", Text("HintTextController/HintText"));
        Assert.Null(Player.m_VideoPath);
        Assert.False(UIVideoPage.IsStart);

        Click(Page + "/backBtn");
        Assert.False(On(Page));
        Assert.True(On("Menu/UserListPage/UserListViewPage"));
        Assert.False(Host.Find("Menu/BG/TopPanelBtn/VideoDrillBtn/IsChoose").activeSelf);
        Assert.Empty(exceptions);
    }
}
