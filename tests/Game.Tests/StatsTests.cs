/*
 * Tests for the clinic statistics page under HospitalInfoPage in the menu scene. ChineseCulture
 * runs before the scene opens, so dates are formatted with the zh-CN long date pattern. The
 * constructor then opens the hospital info page and its statistics subpage through host commands.
 * Inquire types both dates, clicks inquire and waits for the server reply before the results are
 * read.
 */
using System;
using System.Globalization;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The clinic statistics page (HospitalDrillAndTopUpData) of the menu scene, on the server stand-in.</summary>
public class StatsTests : SceneTest
{
    const string Info = "Menu/HospitalInfoPage";
    const string Stats = Info + "/DrillAndTopUpPage";

    public StatsTests() : base("menu", ChineseCulture)
    {
        Host.Frames(2);
        Run("click Menu/BG/TopPanelBtn/HospitalInfoBtn");
        Run("open " + Stats);
        Host.Frames(2);
    }

    /// <summary>
    /// new hides SceneTest.Text so that every path here is relative to the statistics page's
    /// FormBg.
    /// </summary>
    new static string Text(string path) { return Host.Find(Stats + "/FormBg/" + path).GetComponent<Text>().text; }

    static void Inquire(string start, string end)
    {
        Run("type " + Stats + "/FormBg/FormLayout/StartDate/DateText " + start);
        Run("type " + Stats + "/FormBg/FormLayout/EndDate/DateText " + end);
        Run("click " + Stats + "/FormBg/InquireButton");
        Host.Frames(2);
        // The loop waits up to 50 frames while the manager still awaits a reply; one more frame
        // lets the reply reach the text fields.
        for (int i = 0; i < 50 && UnitySingleton<SQSeverDataManager>.Instance.IsWaiting; i++) Host.Frames(1);
        Host.Frames(1);
    }

    [Fact]
    public void StatisticsAreAskedForAndPagesSwitch()
    {
        // "D" is the long date pattern of the zh-CN culture set before the scene opened, the same
        // format the date fields display.
        string today = DateTime.Now.ToString("D");
        Assert.Equal(today, Text("FormLayout/StartDate/DateText"));
        Assert.Equal(today, Text("FormLayout/EndDate/DateText"));

        Inquire("2026年3月1日星期日", "2026年3月6日星期五");
        Assert.Equal("2026年3月1日星期日", Text("DataText/SearchResult"));
        Assert.Equal("2026年3月6日星期五", Text("DataText/SearchResultTo"));
        Assert.Equal("5", Text("DataText/DrillTimes"));
        Assert.Equal("4200", Text("DataText/RechargeTimes"));

        Run("click " + Stats + "/backBtn");
        Assert.False(Host.Find(Stats).activeSelf);
        Assert.True(Host.Find(Info + "/HospitalInfoMainPage").activeInHierarchy);

        // Reopening the page must reset both dates to today and clear the earlier results.
        // SureStatButton closes the info page and returns to the user list with HospitalInfoBtn no
        // longer chosen.
        Run("open " + Stats);
        Host.Frames(1);
        Assert.Equal(today, Text("FormLayout/StartDate/DateText"));
        Assert.Equal("", Text("DataText/DrillTimes"));
        Run("click " + Stats + "/FormBg/SureStatButton");
        Assert.False(Host.Find(Info).activeSelf);
        Assert.False(Host.Find(Stats).activeSelf);
        Assert.True(Host.Find(Info + "/HospitalInfoMainPage").activeSelf);
        Assert.True(Host.Find("Menu/UserListPage").activeInHierarchy);
        Assert.False(Host.Find("Menu/BG/TopPanelBtn/HospitalInfoBtn/IsChoose").activeSelf);
        Assert.Equal(Color.white, Host.Find("Menu/BG/TopPanelBtn/HospitalInfoBtn/Text").GetComponent<Text>().color);
        Assert.Empty(exceptions);
    }

    /// <summary>
    /// The range is sent as the start day's local midnight and the end day's 23:59:59 (Unix seconds);
    /// the stand-in counts the clinic's sessions and sums its top-ups within it.
    /// </summary>
    [Theory]
    [InlineData("2026年3月2日", "2026年3月2日", "2026-03-02", "2026-03-02", "2", "0")]
    [InlineData("2026年3月1日星期日", "2026年3月31日星期二", "2026-03-01", "2026-03-31", "10", "4500")]
    [InlineData("2026年03月13日", "2026年3月13日", "2026-03-13", "2026-03-13", "2", "0")]
    [InlineData("2026年2月27日", "2026年2月28日", "2026-02-27", "2026-02-28", "0", "1200")]
    [InlineData("2026年3月7日", "2026年3月1日", "2026-03-07", "2026-03-01", "0", "0")]
    public void RangeBoundsAndCounts(string start, string end, string startDay, string endDay, string drills, string topUps)
    {
        Inquire(start, end);
        // The expected bounds are the start day's local midnight and the end day's midnight plus
        // 86399 seconds, which is 23:59:59. For a single day, to - from is 86399. A zero-padded
        // month must parse the same as an unpadded one, and an end before the start must count 0
        // sessions and 0 top-ups.
        long from = new DateTimeOffset(DateTime.Parse(startDay, CultureInfo.InvariantCulture)).ToUnixTimeSeconds();
        long to = new DateTimeOffset(DateTime.Parse(endDay, CultureInfo.InvariantCulture).AddSeconds(86399)).ToUnixTimeSeconds();
        Assert.Contains("ID号1001开始的时间(时间戳)：" + from + "结束的时间(时间戳)：" + to, log);
        Assert.Equal(drills, Text("DataText/DrillTimes"));
        Assert.Equal(topUps, Text("DataText/RechargeTimes"));
        Assert.Empty(exceptions);
    }
}
