/*
 * Tests for the patient list page of the menu scene, driven through Host. They cover paging six
 * rows at a time, searching by name or phone, folding and unfolding rows, the row buttons,
 * starting a drill, switching with the top menu buttons, and a request that gets no answer. The
 * base constructor opens the "menu" scene for each test. The helpers act on the page and then
 * advance frames, so the page has updated before the assertions read it. Several tests read shared
 * singletons such as DrillSettingData.INSTANCE and SQSeverDataManager after acting on the UI.
 */
using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
    /// <summary>
    /// Rows is a prefix completed with a slot index from 0 to 5, so Rows + 3 names
    /// ".../Content/Row3".
    /// </summary>
    const string List = "Menu/UserListPage/UserListViewPage";
    const string Rows = List + "/Content/Row";

    public MenuTests() : base("menu")
    {
        // The test waits two frames so the page's first list has been shown before any test reads
        // it.
        Host.Frames(2);
    }

    static void Click(string path) { Host.Click(Host.Find(path)); Host.Frames(2); }
    /// <summary>
    /// The output printed by the host's "type" command is thrown away through TextWriter.Null, and
    /// two frames then pass.
    /// </summary>
    static void Type(string path, string text) { Host.Execute("type " + path + " " + text, TextWriter.Null); Host.Frames(2); }
    /// <summary>
    /// This counts the active slots among Row0..Row5; for example, a page with two patients gives 2
    /// because the unused slots are inactive.
    /// </summary>
    static int ShownRows() { return Enumerable.Range(0, 6).Count(i => On(Rows + i)); }

    [Fact]
    public void PatientListShowsPagesAndSearches()
    {
        // Page 1 shows the first six patients in order. Page 2 holds two more, so eight patients
        // at six per page make two pages, shown as "1/2".
        Assert.Equal(new[] { "张子轩", "李梓涵", "王浩然", "刘一诺", "陈思远", "杨雨桐" }, Enumerable.Range(0, 6).Select(i => Text(Rows + i + "/NameText")));
        Assert.Equal("13812345601", Text(Rows + "0/PhoneText"));
        Assert.Equal("1/2", Text(List + "/PageCount"));

        // NextPageBtn moves from page 1 to page 2, and LastPageBtn steps back one page, from 2 to
        // 1.
        Click(List + "/NextPageBtn");
        Assert.Equal("2/2", Text(List + "/PageCount"));
        Assert.Equal(new[] { "赵欣怡", "黄俊杰" }, Enumerable.Range(0, 2).Select(i => Text(Rows + i + "/NameText")));
        Assert.Equal(2, ShownRows());
        Click(List + "/LastPageBtn");
        Assert.Equal("1/2", Text(List + "/PageCount"));

        // A one-character name query leaves a single match. The search back button is active only
        // while a search is shown, and clicking it restores the unfiltered page 1 and empties the
        // query field.
        Type(List + "/TopPanel/QueryInput", "王");
        Assert.Equal(1, ShownRows());
        Assert.Equal("王浩然", Text(Rows + "0/NameText"));
        Assert.True(On(List + "/TopPanel/searchBackBtn"));
        Click(List + "/TopPanel/searchBackBtn");
        Assert.Equal(6, ShownRows());
        Assert.Equal("1/2", Text(List + "/PageCount"));
        Assert.Equal("", Host.Find(List + "/TopPanel/QueryInput").GetComponent<InputField>().text);

        // Refresh (from page 2) and clear (after a search) reload page 1 of everyone; the loading image hides with the reply.
        Click(List + "/NextPageBtn");
        // The refresh is clicked while page 2 is shown; afterwards the count must read 1/2 again.
        Click(List + "/reFreshBtn");
        Assert.False(On("HintTextController/LoadingImage"));
        Assert.Equal("1/2", Text(List + "/PageCount"));
        Assert.Equal(6, ShownRows());
        Type(List + "/TopPanel/QueryInput", "王");
        Click(List + "/TopPanel/ClearBtn");
        Assert.Equal(6, ShownRows());
        Assert.Equal("1/2", Text(List + "/PageCount"));
        // exceptions collects only messages logged as LogType.Exception, so an empty list means no
        // handler threw during the clicks above.
        Assert.Empty(exceptions);
    }

    /// <summary>The stand-in filters by name or phone and pages by six; the client shows the page and the count.</summary>
    [Theory]
    [InlineData("1381", 2, "1/1", "张子轩")]
    [InlineData("159", 0, "1/1", null)]
    [InlineData("俊", 1, "1/1", "黄俊杰")]
    [InlineData("1", 6, "1/2", "张子轩")]
    public void SearchFiltersByNameOrPhone(string query, int rows, string pages, string first)
    {
        // Cases: "1381" matches two phone numbers; "159" matches none and the count still reads
        // "1/1" rather than "1/0"; the query "俊" matches one name; "1" matches all eight phones
        // and so fills page 1 and gives "1/2".
        Type(List + "/TopPanel/QueryInput", query);
        Assert.Equal(rows, ShownRows());
        Assert.Equal(pages, Text(List + "/PageCount"));
        if (first != null) Assert.Equal(first, Text(Rows + "0/NameText"));
    }

    [Fact]
    public void SearchResultsPageOnAndBack()
    {
        // The query "1" matches all eight patients, so its results page exactly like the full
        // list: 2 rows on page 2, and 6 again after stepping back.
        Type(List + "/TopPanel/QueryInput", "1");
        Click(List + "/NextPageBtn");
        Assert.Equal("2/2", Text(List + "/PageCount"));
        Assert.Equal(2, ShownRows());
        Click(List + "/LastPageBtn");
        Assert.Equal("1/2", Text(List + "/PageCount"));
        Assert.Equal(6, ShownRows());
    }

    [Theory]
    [InlineData("")]
    [InlineData("   ")]
    public void BlankSearchStartsNothingAndClearsTheField(string text)
    {
        // The text is set directly and onEndEdit is invoked, as the end of an edit would do. A
        // blank or whitespace-only query must send no request (IsWaiting stays false), reset the
        // field to empty, and keep the back button hidden.
        var input = Host.Find(List + "/TopPanel/QueryInput").GetComponent<InputField>();
        input.text = text;
        input.onEndEdit.Invoke(text);
        Assert.False(UnitySingleton<SQSeverDataManager>.Instance.IsWaiting);
        Assert.Equal("", input.text);
        Assert.False(On(List + "/TopPanel/searchBackBtn"));
    }

    [Theory]
    [InlineData(0, "1/1", false, false)]
    [InlineData(6, "1/1", false, false)]
    [InlineData(7, "1/2", false, true)]
    [InlineData(13, "1/3", false, true)]
    public void PageCountRoundsUpAndGuardsTheEnds(int users, string text, bool last, bool next)
    {
        // GetAllPageNumber is called directly with a user count, and the page count is never below
        // 1: 0 and 6 give 1/1, 7 gives 1/2 and 13 gives 1/3. On page 1 the back button is never
        // usable. The next button is usable only when more pages follow. The CanClick marker and
        // Button.interactable must agree.
        UIUserListViewPage.INSTANCE.GetAllPageNumber(users);
        Assert.Equal(text, Text(List + "/PageCount"));
        Assert.Equal(last, On(List + "/LastPageBtn/CanClick"));
        Assert.Equal(last, Host.Find(List + "/LastPageBtn").GetComponent<Button>().interactable);
        Assert.Equal(next, On(List + "/NextPageBtn/CanClick"));
        Assert.Equal(next, Host.Find(List + "/NextPageBtn").GetComponent<Button>().interactable);
    }

    [Fact]
    public void PagingStopsAtBothEnds()
    {
        // Going back from page 1 must send no request and leave SelPageIndex at 1. After moving to
        // page 2, OnNextBtn on the last page is likewise ignored and the index stays 2.
        UIUserListViewPage.INSTANCE.OnLastBtn();
        Assert.False(UnitySingleton<SQSeverDataManager>.Instance.IsWaiting);
        Assert.Equal(1, DrillSettingData.INSTANCE.SelPageIndex);
        Click(List + "/NextPageBtn");
        UIUserListViewPage.INSTANCE.OnNextBtn();
        Assert.False(UnitySingleton<SQSeverDataManager>.Instance.IsWaiting);
        Assert.Equal(2, DrillSettingData.INSTANCE.SelPageIndex);
        Assert.Equal("2/2", Text(List + "/PageCount"));
    }

    [Theory]
    [InlineData(0, 3)]
    [InlineData(1, 4)]
    [InlineData(2, 5)]
    [InlineData(3, 0)]
    [InlineData(4, 1)]
    [InlineData(5, 2)]
    public void UnfoldingHidesThePartnerAndFoldingShowsIt(int row, int partner)
    {
        // Each row pairs with the row three slots away (0 with 3, 4 with 1). Unfolding a row shows
        // its Unfold panel and hides the partner's name and Fold panel, while the other four rows
        // keep their Fold panels. Folding restores the partner.
        Click(Rows + row + "/Fold/UnfoldBtn");
        Assert.True(On(Rows + row + "/Unfold"));
        Assert.False(On(Rows + row + "/Fold"));
        Assert.False(On(Rows + partner + "/NameText"));
        Assert.False(On(Rows + partner + "/Fold"));
        Assert.All(Enumerable.Range(0, 6).Except(new[] { row, partner }), i => Assert.True(On(Rows + i + "/Fold")));
        Click(Rows + row + "/Unfold/FoldBtn");
        Assert.True(On(Rows + row + "/Fold"));
        Assert.False(On(Rows + row + "/Unfold"));
        Assert.True(On(Rows + partner + "/NameText"));
        Assert.True(On(Rows + partner + "/Fold"));
    }

    [Theory]
    [InlineData("SettingBtn", "SetUserDrill")]
    [InlineData("AddBtn", "AddUserDrillTimes")]
    [InlineData("InfoBtn", "UserInfoSearch")]
    [InlineData("RecordBtn", "RecordPage")]
    public void RowButtonsOpenTheirPageForThatPatient(string button, string page)
    {
        // Slot 4 on page 1 is the fifth patient, "p005". Each row button must set CURPLAYERDATA to
        // that row's patient, show the named page under UserListPage and hide the list, with no
        // frame advanced before the check.
        Click(Rows + "4/Fold/UnfoldBtn");
        Host.Click(Host.Find(Rows + "4/Unfold/" + button));
        Assert.Equal("p005", UIUserListViewPage.CURPLAYERDATA.objectId);
        Assert.True(On("Menu/UserListPage/" + page));
        Assert.False(On(List));
    }

    /// <summary>A voice command names a shown row: on page 2 it starts that row's patient.</summary>
    [Fact]
    public void VoiceStartOnPageTwoStartsThatRowsPatient()
    {
        // After paging on, index 0 is the first shown row of page 2, the seventh patient "p007";
        // the four frames let the start complete.
        Click(List + "/NextPageBtn");
        Host.Find(List).GetComponent<UIUserListViewPage>().OnVoiceStartDrill(0);
        Host.Frames(4);
        Assert.Equal("p007", DrillSettingData.INSTANCE.PlayerID);            // 赵欣怡
        Assert.True(On("Menu/UserListPage/GamePage"));
    }

    [Fact]
    public void StartDrillOpensTheGameListOrAsksForTopUp()
    {
        // Row 2's patient has no drill time left, so Start shows the top-up hint and the list
        // stays. Row 0 opens GamePage with the drill settings 10, 10, 2, 3 and PlayerID "p001".
        Click(Rows + "2/Fold/StartBtn");
        Assert.Equal("训练时长不足，请先充值！", Text("HintTextController/HintText"));
        Assert.True(On(List));
        Assert.False(On("Menu/UserListPage/GamePage"));

        Click(Rows + "0/Fold/StartBtn");
        Assert.False(On(List));
        Assert.True(On("Menu/UserListPage/GamePage"));
        var drill = DrillSettingData.INSTANCE;
        Assert.Equal(new[] { 10, 10, 2, 3 }, new[] { drill.DrillTime2D, drill.DrillTime3D, drill.FlickerFrequency, drill.SpatialFrequency });
        Assert.Equal("p001", drill.PlayerID);

        // The file is deleted first so the read sees only what StartDrillBtn writes; "2/3/"
        // carries the same 2 and 3 asserted above for the two frequencies.
        string file = Directory.GetCurrentDirectory() + "/Game/User.txt";
        if (File.Exists(file)) File.Delete(file);
        Click("Menu/UserListPage/GamePage/StartDrillBtn");
        Assert.Equal("2/3/", File.ReadAllText(file));
        Assert.Empty(exceptions);
    }

    [Fact]
    public void MenuButtonsSwitchPagesStopTheDrillAndLeaveTheGameList()
    {
        Click(Rows + "0/Fold/StartBtn");
        var drill = DrillSettingData.INSTANCE;
        // Setting a total time of 600 and IsPlay2D puts the drill into its playing state after two
        // frames, which the AddUserBtn click below must end.
        drill.UnidiTotalTime = 600;
        drill.IsPlay2D = true;
        Host.Frames(2);
        Assert.True(drill.IsPlayingGame);

        Click("Menu/BG/TopPanelBtn/AddUserBtn");
        Assert.False(drill.IsPlay2D || drill.IsPlayingGame);
        Assert.False(On("Menu/UserListPage/GamePage"));
        Assert.True(On("Menu/AddUserPage"));
        Chosen("AddUserBtn");

        Click("Menu/BG/TopPanelBtn/HospitalInfoBtn");
        Assert.True(On("Menu/HospitalInfoPage"));
        Assert.False(On("Menu/AddUserPage"));
        Chosen("HospitalInfoBtn");

        Click("Menu/BG/TopPanelBtn/VideoDrillBtn");
        Host.Frames(2);
        Assert.True(On("Menu/VideoDrillPage"));
        Assert.False(On("Menu/HospitalInfoPage"));
        Chosen("VideoDrillBtn");
        // VideoDrillPage is deactivated by hand, and one frame later it must be active again while
        // its button is the chosen one.
        Host.Find("Menu/VideoDrillPage").SetActive(false);
        Host.Frames(1);
        Assert.True(On("Menu/VideoDrillPage"));

        Click("Menu/BG/CloseDownBtn");
        Assert.True(On("Menu/CloseDownPage"));
        Assert.Empty(exceptions);
    }

    /// <summary>
    /// Only the chosen top button may show IsChoose and the teal text colour; the others must be
    /// white. The channel differences are summed against 0.01 to allow for float rounding, and the
    /// message names the button and the colour actually found.
    /// </summary>
    static void Chosen(string chosen)
    {
        foreach (var name in new[] { "AddUserBtn", "VideoDrillBtn", "HospitalInfoBtn" })
        {
            string btn = "Menu/BG/TopPanelBtn/" + name;
            Assert.Equal(name == chosen, On(btn + "/IsChoose"));
            Color c = Host.Find(btn + "/Text").GetComponent<Text>().color;
            Color want = name == chosen ? new Color(0x32 / 255f, 0xC1 / 255f, 0xCF / 255f) : Color.white;
            Assert.True(Mathf.Abs(c.r - want.r) + Mathf.Abs(c.g - want.g) + Mathf.Abs(c.b - want.b) < 0.01f, name + " " + c);
        }
    }

    [Fact]
    public void PendingRequestShowsLoadingAndAnUnansweredOneEndsInAHint()
    {
        // The server address points to a local port 1, so the refresh gets no reply. The loading
        // image shows at once, before any frame runs. Within three frames the failure must hide it
        // and open UIHintPage with the connection-failure message.
        SQSeverDataManager.ServerUrl = "http://127.0.0.1:1/";
        Host.Click(Host.Find(List + "/reFreshBtn"));
        Assert.True(On("HintTextController/LoadingImage"));
        Host.Frames(3);
        Assert.False(On("HintTextController/LoadingImage"));
        Assert.True(On("UIHintPage/Panel"));
        Assert.Equal("连接服务器失败，请检查网络！", Text("UIHintPage/Panel/MessageText"));
        Assert.Empty(exceptions);
    }
}
