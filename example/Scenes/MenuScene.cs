/*
 * Builds the menu scene's object tree in code. Build names the scene, registers Objects as the
 * builder for later loads of "MainScene", clears MenuScene.isOpen, starts the in-process server
 * and then runs Objects. Objects first makes the singleton and overlay roots, then fills an
 * inactive Menu root through BuildTopPanel, BuildUserList and the MenuEditPages and MenuVideoPages
 * builders, and adds MenuScene last. Every object comes from GameCommon.Child, so it sits at its
 * parent's place and stays active unless hidden here.
 */
using System;
using tg42;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Unity's "MainScene" (start name `menu`), with the server stand-in started beside it (free
    /// loopback port, stopped by Host.Close). Roots:
    /// Menu (MenuScene; built inactive, activated last) /
    ///   BG/{TitleLog, CloseDownBtn/Text, TopPanelBtn/{AddUserBtn, VideoDrillBtn, HospitalInfoBtn}/{IsChoose, Text}},
    ///   UserListPage/ 0 UserListViewPage (UIUserListViewPage) /
    ///       {Content/Row0..Row5 (SetUserItemData)/{NameText, PhoneText, Fold/{StartBtn, UnfoldBtn},
    ///          Unfold/{SettingBtn, AddBtn, InfoBtn, RecordBtn, FoldBtn}},
    ///        TopPanel/{QueryInput, QueryBtn, searchBackBtn, ClearBtn}, reFreshBtn,
    ///        LastPageBtn/CanClick, NextPageBtn/CanClick, PageCount},
    ///     1 GamePage (UIGamePage)/StartDrillBtn (Inspector: UIUserListViewPage.OnstartDrillBtn),
    ///     SetUserDrill, AddUserDrillTimes, UserInfoSearch, RecordPage, then MenuEditPages.BuildUserEditPage's,
    ///   AddUserPage, CloseDownPage, MenuVideoPages.BuildVideoDrillPage's VideoDrillPage,
    ///   MenuEditPages.BuildHospitalInfoPage's HospitalInfoPage
    ///   (every page but UserListPage/UserListViewPage starts hidden, those three pages too);
    /// UILoadBG/BG, HintTextController/{LoadingImage, HintText} (both hidden),
    /// UIHintPage/Panel/{MessageText, CloseBtn} (hidden), PromptManager/Prompt/{PromptText, CloseBtn} (hidden),
    /// StopDrillBtn/BackBtn (hidden), DrillSettingData/UITime, SQSeverDataManager, TimerManager, AudioMag.
    /// </summary>
    public static class MainSceneBuilder
    {
        /// <summary>
        /// Only the first scene setup passes through here. Later loads of "MainScene" run just the
        /// registered Objects, so they start no second server and leave ServerUrl alone.
        /// </summary>
        public static void Build()
        {
            EngineHost.SceneName = "MainScene";
            EngineHost.SceneBuilders["MainScene"] = Objects;
            // The static flag is cleared here and not in Objects, so reloads through the
            // registered builder leave its value as it is.
            MenuScene.isOpen = false;
            GameCommon.StartServer();
            Objects();
        }

        /// <summary>The scene's objects (again at each LoadScene("MainScene"), beside the same server).</summary>
        static void Objects()
        {
            // Singletons and overlays first: their Awake runs now, before the pages' Start.
            var drill = new GameObject("DrillSettingData").AddComponent<DrillSettingData>();
            // Here UITime hangs under DrillSettingData itself, while GameCommon puts it under the
            // Canvas.
            drill.UITime = Child(drill.gameObject, "UITime").AddComponent<Text>();
            new GameObject("SQSeverDataManager").AddComponent<SQSeverDataManager>();
            new GameObject("TimerManager").AddComponent<TimerManager>();
            var audio = new GameObject("AudioMag");
            audio.AddComponent<AudioSource>();
            audio.AddComponent<AudioMag>();

            var load = new GameObject("UILoadBG").AddComponent<UILoadBG>();
            load.BG = Child(load.gameObject, "BG").AddComponent<Image>();

            var hintText = new GameObject("HintTextController").AddComponent<HintTextController>();
            hintText.loadingImage = Child(hintText.gameObject, "LoadingImage");
            hintText.loadingImage.AddComponent<Image>();
            hintText.hintText = Child(hintText.gameObject, "HintText").AddComponent<Text>();
            // Both parts are hidden only after their fields are assigned, so the controller keeps
            // references to them while they are inactive.
            hintText.loadingImage.SetActive(false);
            hintText.hintText.gameObject.SetActive(false);

            var hintPage = new GameObject("UIHintPage").AddComponent<UIHintPage>();
            hintPage.panel = Child(hintPage.gameObject, "Panel");
            hintPage.messageText = Child(hintPage.panel, "MessageText").AddComponent<Text>();
            hintPage.closeBtn = Child(hintPage.panel, "CloseBtn").AddComponent<Button>();
            hintPage.panel.SetActive(false);

            var prompt = new GameObject("PromptManager").AddComponent<PromptManager>();
            prompt.maxXunLianPrompt = Child(prompt.gameObject, "Prompt");
            prompt.promptText = Child(prompt.maxXunLianPrompt, "PromptText").AddComponent<Text>();
            prompt.closeBtn = Child(prompt.maxXunLianPrompt, "CloseBtn").AddComponent<Button>();
            // The prompt object is both the maxXunLianPrompt field and the parent of its text and
            // button, so hiding it hides all three.
            prompt.maxXunLianPrompt.SetActive(false);

            var stop = new GameObject("StopDrillBtn").AddComponent<StopDrillBtn>();
            stop.backBtn = Child(stop.gameObject, "BackBtn").AddComponent<Button>();
            stop.backBtn.gameObject.SetActive(false);

            // The menu: built inactive, so each script's Awake runs once its whole tree is there.
            var menu = new GameObject("Menu");
            menu.SetActive(false);
            // The top panel and UserListPage must exist before BuildHospitalInfoPage runs, because
            // it looks up BG/TopPanelBtn/HospitalInfoBtn and UserListPage with Find. A missing
            // object would make that call throw NullReferenceException.
            BuildTopPanel(menu);

            var userListPage = Child(menu, "UserListPage");
            var listView = Child(userListPage, "UserListViewPage");
            BuildUserList(listView);
            var gamePage = Child(userListPage, "GamePage");
            gamePage.AddComponent<UIGamePage>();
            // The list page component has to exist before the next line, since StartDrillBtn's
            // listener is bound to this instance's OnstartDrillBtn.
            var list = listView.AddComponent<UIUserListViewPage>();
            Child(gamePage, "StartDrillBtn").AddComponent<Button>().onClick.AddListener(list.OnstartDrillBtn);
            // GamePage is hidden after its button is wired, so the listener is in place whenever
            // the page is shown.
            gamePage.SetActive(false);
            foreach (var name in new[] { "SetUserDrill", "AddUserDrillTimes", "UserInfoSearch", "RecordPage" })
                Child(userListPage, name).SetActive(false);
            MenuEditPages.BuildUserEditPage(userListPage.transform);
            userListPage.transform.Find("CompileUserInfo").gameObject.SetActive(false);

            Child(menu, "AddUserPage").SetActive(false);
            Child(menu, "CloseDownPage").SetActive(false);
            // The video builder hides its two play windows but leaves VideoDrillPage itself
            // active, so the next line hides it.
            MenuVideoPages.BuildVideoDrillPage(menu.transform);
            menu.transform.Find("VideoDrillPage").gameObject.SetActive(false);
            MenuEditPages.BuildHospitalInfoPage(menu.transform);
            menu.transform.Find("HospitalInfoPage").gameObject.SetActive(false);

            // MenuScene is added only once the whole tree is in place. Activating the root then
            // runs Awake for it and for every script on an active object below it. Scripts on
            // hidden pages wait until their page is first shown.
            menu.AddComponent<MenuScene>();
            menu.SetActive(true);
        }

        static void BuildTopPanel(GameObject menu)
        {
            var bg = Child(menu, "BG");
            Child(bg, "TitleLog").AddComponent<Button>();
            var closeDown = Child(bg, "CloseDownBtn");
            closeDown.AddComponent<Button>();
            Child(closeDown, "Text").AddComponent<Text>().text = "关机";
            var top = Child(bg, "TopPanelBtn");
            // The labels line up with names by index. The loop runs over names.Length, so labels
            // needs at least as many entries.
            string[] labels = { "添加用户", "视频训练", "医院信息" };
            string[] names = { "AddUserBtn", "VideoDrillBtn", "HospitalInfoBtn" };
            for (int i = 0; i < names.Length; i++)
            {
                var btn = Child(top, names[i]);
                btn.AddComponent<Button>();
                // Each tab starts with its IsChoose marker off. HospitalDrillAndTopUpData later
                // finds HospitalInfoBtn's marker and Text by these names.
                Child(btn, "IsChoose").SetActive(false);
                Child(btn, "Text").AddComponent<Text>().text = labels[i];
            }
        }

        static void BuildUserList(GameObject listView)
        {
            var content = Child(listView, "Content");
            // Six fixed rows, Row0 to Row5, are made. Each one holds its own fields from
            // SetUserItemData.
            for (int i = 0; i < 6; i++)
            {
                var row = Child(content, "Row" + i);
                var item = row.AddComponent<SetUserItemData>();
                item.nameText = Child(row, "NameText").AddComponent<Text>();
                item.phoneText = Child(row, "PhoneText").AddComponent<Text>();
                item.FoldObj = Child(row, "Fold");
                item.startBtn = Child(item.FoldObj, "StartBtn").AddComponent<Button>();
                item.unfoldBtn = Child(item.FoldObj, "UnfoldBtn").AddComponent<Button>();
                item.UnfoldObj = Child(row, "Unfold");
                item.settingBtn = Child(item.UnfoldObj, "SettingBtn").AddComponent<Button>();
                item.addBtn = Child(item.UnfoldObj, "AddBtn").AddComponent<Button>();
                item.infoBtn = Child(item.UnfoldObj, "InfoBtn").AddComponent<Button>();
                item.recordBtn = Child(item.UnfoldObj, "RecordBtn").AddComponent<Button>();
                item.foldBtn = Child(item.UnfoldObj, "FoldBtn").AddComponent<Button>();
                // Hiding Unfold makes each row start folded, showing only the StartBtn and
                // UnfoldBtn under Fold.
                item.UnfoldObj.SetActive(false);
            }
            var topPanel = Child(listView, "TopPanel");
            Child(topPanel, "QueryInput").AddComponent<InputField>();
            Child(topPanel, "QueryBtn").AddComponent<Button>();
            Child(topPanel, "searchBackBtn").AddComponent<Button>();
            // The search-back button is made and hidden right away, so it exists for lookups but
            // does not show at first.
            topPanel.transform.Find("searchBackBtn").gameObject.SetActive(false);
            Child(topPanel, "ClearBtn").AddComponent<Button>();
            Child(listView, "reFreshBtn").AddComponent<Button>();
            foreach (var name in new[] { "LastPageBtn", "NextPageBtn" })
            {
                var btn = Child(listView, name);
                btn.AddComponent<Button>();
                // CanClick gets no component. It is an empty child under each paging button.
                Child(btn, "CanClick");
            }
            Child(listView, "PageCount").AddComponent<Text>();
        }

        /// <summary>
        /// A local shortcut that forwards to GameCommon.Child, so new objects are parented the same
        /// way as in the shared scene code.
        /// </summary>
        static GameObject Child(GameObject parent, string name)
        {
            return GameCommon.Child(parent, name);
        }
    }
}
