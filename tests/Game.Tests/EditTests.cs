/*
 * Opens a patient record on the edit page from a row of the user list. The tests check how the
 * record's stored strings appear in the form, how edits are validated and saved, and how the saved
 * strings read back once the page is reopened. Page actions run as text commands, and Settle waits
 * for the doctor and record replies before anything is asserted. Stored is the last record in the
 * view page's list; Refresh changes it and redraws the page, as a reply would.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The record-editing page (UIUserEditPage) of the menu scene, on the server stand-in.</summary>
public class EditTests : SceneTest
{
    const string Page = "Menu/UserListPage/CompileUserInfo";
    const string Form = Page + "/FormBg/Scroll View/Viewport/Content/Form";

    /// <summary>
    /// Built with Chinese culture, under which the form's texts and parsing are tested; two frames
    /// let the menu start.
    /// </summary>
    public EditTests() : base("menu", ChineseCulture)
    {
        Host.Frames(2);
    }

    /// <summary>Frames until the replies (doctors, then records) have been handled.</summary>
    static void Settle()
    {
        Host.Frames(2);
        // Waits at most 50 extra frames while the manager reports waiting, so a reply that never
        // comes ends the loop and the asserts fail instead of hanging; the final frame lets the
        // page handle what arrived.
        for (int i = 0; i < 50 && UnitySingleton<SQSeverDataManager>.Instance.IsWaiting; i++) Host.Frames(1);
        Host.Frames(1);
    }

    /// <summary>Row's info button sets the patient; the edit page is opened as the info page would.</summary>
    static void OpenRecord(int row)
    {
        Run("click Menu/UserListPage/UserListViewPage/Content/Row" + row + "/Fold/UnfoldBtn");
        Run("click Menu/UserListPage/UserListViewPage/Content/Row" + row + "/Unfold/InfoBtn");
        Run("open " + Page);
        Settle();
    }

    static void Reopen()
    {
        Run("click " + Page + "/CancelBtn");
        Run("open " + Page);
        Settle();
    }

    /// <summary>
    /// Declared new to hide an inherited member of the same name.
    /// </summary>
    new static string Input(string name) { return Host.Find(Form + "/" + name).GetComponent<InputField>().text; }
    static string Caption(string name) { return Host.Find(Form + "/" + name + "/Label").GetComponent<Text>().text; }
    static bool Toggle(string name) { return Host.Find(Form + "/" + name).GetComponent<Toggle>().isOn; }
    static LineRenderer Line(string path) { return Host.Find(Form + "/" + path).GetComponent<LineRenderer>(); }
    /// <summary>
    /// The last record in the view page's list is taken as the one just loaded.
    /// </summary>
    static UserCheckData Stored { get { return UIUserViewPage.LPQD.Last(); } }

    /// <summary>The record's strings are written into a reply's record and the page refreshed, as the reply does.</summary>
    static void Refresh(Action<UserCheckData> change)
    {
        change(Stored);
        // Passing the current doctor list makes the page redraw the form from the changed record.
        UIUserEditPage.instance.OnSetDocotersDrop(DoctorDataList.doctorDataList);
    }

    [Fact]
    public void RecordIsShownSavedAndShownAgain()
    {
        OpenRecord(0);
        Assert.Equal("张子轩", Input("NameInputField"));
        Assert.Equal("男", Caption("Gender"));
        Assert.Equal(new DateTime(2016, 5, 12), Host.Find(Form + "/DatePicker").GetComponent<SpringGUI.DatePicker>().DateTime);
        Assert.Equal("周明华", Caption("Doctor"));
        Assert.Equal(new[] { "周明华", "吴静", "孙立新" }, Host.Find(Form + "/Doctor").GetComponent<Dropdown>().options.Select(o => o.text));
        Assert.Equal(new[] { "0.3", "0.6", "0.8", "1.0" }, new[] { "RightEyeL", "RightEyeJ", "LeftEyeL", "LeftEyeJ" }.Select(Caption));
        Assert.Equal(new[] { "15°", "6°", "Ⅱ级", "100“", "中度", "异常", "6" }, new[] { "FkInput", "_FkInput", "RhInput", "LtsInput", "MpxxsInput", "SjlkInput", "SjlkSbdxInput" }.Select(Input));
        Assert.True(Toggle("AmblyopiaToggle") && Toggle("IsLEyeYZToggle") && Toggle("GtxwxToggle") && !Toggle("RGPToggle"));
        // Kept to show that saving leaves the outline string unchanged.
        string eyepos = Stored.eyepos;

        Run("type " + Form + "/TelPhoneInput 13800000001");
        // Typing 1 picks the second doctor option, which is stored further down as d02.
        Run("type " + Form + "/Doctor 1");
        Run("type " + Form + "/SppcInput BO 2.5/(4△)");
        Run("toggle " + Form + "/RGPToggle on");
        Run("click " + Page + "/SaveBtn");
        Settle();
        Assert.Equal("13800000001", UIUserViewPage.curPlayer.telPhone);
        Assert.Equal("吴静", UIUserViewPage.curPlayer.doctorName);
        Assert.Equal("BO 2.5/(4△)", UIUserViewPage.curPlayer.sppc);

        Run("click " + Page + "/CancelBtn");
        Assert.False(Host.Find(Page).activeSelf);
        Assert.True(Host.Find("Menu/UserListPage/UserInfoSearch").activeSelf);
        Run("open " + Page);
        Settle();
        Assert.Equal("13800000001", Input("TelPhoneInput"));
        Assert.Equal("吴静", Caption("Doctor"));
        Assert.Equal("BO 2.5/(4△)", Input("SppcInput"));
        Assert.True(Toggle("RGPToggle"));
        Assert.Equal("d02", Stored.doctorid);
        // BO 2.5/(4△) is stored as -2.5;4, because BO gives the horizontal value a minus sign; the
        // vertical part, left untouched, stays -0.50;1.00.
        Assert.Equal("1;1;0;-2.5;4;-0.50;1.00;可见同时视", Stored.simultaneous);
        Assert.Equal(eyepos, Stored.eyepos);
        Assert.Equal("0;1;0;中度", Stored.eyeresult);
        Assert.Equal("15;6;Ⅱ级", Stored.fusion);
        Assert.Equal("100", Stored.stereopsis);
        Assert.Equal("正常;1.6,1.5,1.3,1.1,0.8,0.5;1.8,1.7,1.6,1.4,1.1,0.8", Stored.contrastsensitivity);
        Assert.Equal("异常;6", Stored.visualoutline);

        Run("click " + Form + "/IntoFormBtn");
        Settle();
        Assert.True(Host.Find("Menu/UserListPage/PrintPage/FormCamera").activeInHierarchy);
        Assert.True(Host.Find("Menu/UserListPage/PrintPage/FormData").activeInHierarchy);
        // The save and the print-page button each send one update request, so two are logged.
        Assert.Equal(2, log.Count(l => l.EndsWith("/UpdateUserAtHospital")));
        Assert.Empty(exceptions);
    }

    /// <summary>Stored prism values are shown with BO/BI and R/L/L/R (a leading 0 and one digit bare) and saved back as stored.</summary>
    [Theory]
    [InlineData("1.35;2.17", "-0.50;1.00", "BI 1.35/(2.17△)", "R/L 0.50/(1.00△)")]
    [InlineData("-2;3", "1.25;1.2", "BO 2/(3△)", "L/R 1.25/(1.2△)")]
    [InlineData("0;0", "0.5;2", "0/(0△)", "0.5/(2△)")]
    [InlineData("5;1", "-1;4", "5/(1△)", "R/L 1/(4△)")]
    public void PrismTextBothWays(string horizontal, string vertical, string shownHorizontal, string shownVertical)
    {
        OpenRecord(0);
        // The cases show the rule. A negative value gets BO (horizontal) or R/L (vertical) and
        // loses its sign. A positive one gets BI or L/R, unless it starts with 0 or is a single
        // digit: 5, 0 and 0.5 all show bare.
        string simultaneous = "1;1;0;" + horizontal + ";" + vertical + ";可见同时视";
        Refresh(r => r.simultaneous = simultaneous);
        Assert.Equal(shownHorizontal, Input("SppcInput"));
        Assert.Equal(shownVertical, Input("CzpcInput"));

        Run("click " + Page + "/SaveBtn");
        Settle();
        Reopen();
        // Saving the shown text must parse it back into exactly the stored string.
        Assert.Equal(simultaneous, Stored.simultaneous);
        Assert.Empty(exceptions);
    }

    /// <summary>An empty name stops with a log line only; else the first empty field or a misformed prism shows its hint; nothing is sent.</summary>
    [Theory]
    [InlineData("NameInputField|SiteInputField", null)]
    [InlineData("Gender/Label|TelPhoneInput", "性别为空！")]
    [InlineData("TelPhoneInput|SiteInputField", "电话为空！")]
    [InlineData("Doctor/Label|SiteInputField", "医生姓名为空！")]
    [InlineData("SiteInputField", "地址为空！")]
    [InlineData("SppcInput BI1.35/(2.17△)", "水平偏差输入格式不对!")]
    [InlineData("SppcInput 1.35(2.17△)", "水平偏差输入格式不对!")]
    [InlineData("CzpcInput R/L1/(2△)", "垂直偏差输入格式不对!")]
    [InlineData("CzpcInput 1/2", "垂直偏差输入格式不对!")]
    public void SaveStopsAtTheFirstFault(string edits, string hint)
    {
        OpenRecord(0);
        // Each case is a '|'-separated list of typing commands, and a path with no text after it
        // leaves that field empty. The later faults in a case are there to show that only the
        // first one is reported.
        foreach (var edit in edits.Split('|')) Run("type " + Form + "/" + edit);
        Run("click " + Page + "/SaveBtn");
        Settle();
        var panel = Host.Find("UIHintPage/Panel");
        if (hint == null)
        {
            Assert.Contains("用户名不能为空", log);
            Assert.False(panel.activeSelf);
        }
        else
        {
            Assert.True(panel.activeSelf);
            // StartsWith is used because the hint may carry further text.
            Assert.StartsWith(hint, Host.Find("UIHintPage/Panel/MessageText").GetComponent<Text>().text);
        }
        // Whatever is shown, no update request goes out in any case.
        Assert.DoesNotContain(log, l => l.EndsWith("/UpdateUserAtHospital"));
    }

    /// <summary>The eye outlines (eight points and the first again) and the contrast text and curves with their dots, read alike where ',' is the decimal separator.</summary>
    [Fact]
    public void OutlinesAndCurvesAreParsed()
    {
        // Only the opening runs under comma decimals, since that is where the record's numbers are
        // parsed.
        WithCommaDecimals(() => OpenRecord(0));
        var left = Line("EyePosition/LeftEyeLine");
        var right = Line("EyePosition/RightEyeLine");
        Assert.Equal(9, left.positionCount);
        Assert.Equal(new Vector3(-2f, 1.5f, 0f), left.GetPosition(0));
        Assert.Equal(new Vector3(-3.06f, 1.06f, 0f), left.GetPosition(7));
        Assert.Equal(left.GetPosition(0), left.GetPosition(8));
        Assert.Equal(new Vector3(2f, 1.4f, -1433f), right.GetPosition(0));
        Assert.Equal(right.GetPosition(0), right.GetPosition(8));

        Assert.Equal("正常", Input("DbmgdInput"));
        float[] l = { 1.6f, 1.5f, 1.3f, 1.1f, 0.8f, 0.5f }, r = { 1.8f, 1.7f, 1.6f, 1.4f, 1.1f, 0.8f };
        for (int i = 0; i < 6; i++)
        {
            // Each contrast value is asserted as both x and y of its line point, and each dot sits
            // exactly on its line's point.
            Assert.Equal(new Vector3(l[i], l[i], -2670f), Line("ContrastSensitivity/LeftLine").GetPosition(i));
            Assert.Equal(new Vector3(l[i], l[i], -2670f), Host.Find(Form + "/ContrastSensitivity/LeftDot" + i).transform.position);
            Assert.Equal(new Vector3(r[i], r[i], -3270f), Line("ContrastSensitivity/RightLine").GetPosition(i));
            Assert.Equal(new Vector3(r[i], r[i], -3270f), Host.Find(Form + "/ContrastSensitivity/RightDot" + i).transform.position);
        }
        Assert.Empty(exceptions);
    }

    /// <summary>A save without picking a doctor keeps the record's doctor, also when no doctor is listed.</summary>
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void SavingKeepsTheRecordsDoctor(bool listed)
    {
        OpenRecord(1);
        Assert.Equal("吴静", Caption("Doctor"));
        // With no listed doctor the dropdown cannot supply an id, yet d02 is still saved.
        if (!listed) UIUserEditPage.instance.OnSetDocotersDrop(new List<DoctorData>());
        Run("click " + Page + "/SaveBtn");
        Settle();
        Reopen();
        Assert.Equal("d02", Stored.doctorid);
        Assert.Empty(exceptions);
    }

    /// <summary>A record without the simultaneous string still fills the rest of the form.</summary>
    [Fact]
    public void RecordWithoutSimultaneousFillsTheRest()
    {
        OpenRecord(0);
        Refresh(r => { r.simultaneous = null; r.fusion = "20;8;Ⅲ级"; });
        // A null simultaneous string does not stop the fusion string from being shown: its first
        // value, 20, appears as 20°.
        Assert.Equal("20°", Input("FkInput"));
    }

    /// <summary>"0" is shown as 女, anything else as 男; with no doctors the dropdown keeps one blank option and the hint shows.</summary>
    [Theory]
    [InlineData("0", "女")]
    [InlineData("1", "男")]
    [InlineData("", "男")]
    public void GenderAndEmptyDoctorList(string gender, string caption)
    {
        OpenRecord(1);
        // Refresh passes this static list, so emptying it first makes the redraw use no doctors.
        DoctorDataList.doctorDataList = new List<DoctorData>();
        Refresh(r => r.gender = gender);
        Assert.Equal(caption, Caption("Gender"));
        // The dropdown keeps one blank option rather than none.
        Assert.Equal(new[] { "" }, Host.Find(Form + "/Doctor").GetComponent<Dropdown>().options.Select(o => o.text));
        Assert.Equal("医生为空，请先添加医生！", Host.Find("HintTextController/HintText").GetComponent<Text>().text);
        Assert.Empty(exceptions);
    }
}
