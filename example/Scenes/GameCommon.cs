using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Scripts.Common;
using tg42;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// What every game scene shares, built beside the game's own objects:
    /// roots "DrillSettingData", "SQSeverDataManager" (client of the server stand-in, which is
    /// started here in-process on a free loopback port and stopped by Host.Close), "TimerManager",
    /// "AudioMag", "ZEDManager" (camera stand-in; `body FILE`), "ZEDGestureCheck", and "Canvas" with
    /// UITime (DrillSettingData.UITime),
    /// TopListShow/{ScoreGo/ScoreText, TimeGo/TimeText, BallGo/BallText, LifeGo/Life0..Life4, RankListBtn}
    ///   (each part hidden until its game shows it),
    /// RankView/{CloseBtn, MyScore/Score0/{ScoreText, bestGrade, historyRank},
    ///   Rank5/Row0..Row4/{RankIcon, RankValueText, NameText, ScoreText},
    ///   Paging/{PrePageButton, PageText, NextPageButton}} (hides itself in its Start),
    /// UIHintPage/Panel/{MessageText, CloseBtn} (panel hidden), StopDrillBtn/BackBtn (hidden).
    /// DrillSettingData.PlayerID is the stand-in's first patient (p001); the game's scene builder
    /// sets DrillSettingData.INSTANCE.GameId (the leaderboard's game).
    /// </summary>
    public static class GameCommon
    {
        public const string PlayerId = "p001";

        public static void Build(string unitySceneName)
        {
            EngineHost.SceneName = unitySceneName;
            StartServer();

            var canvas = new GameObject("Canvas");
            var uiTime = Child(canvas, "UITime").AddComponent<Text>();

            var drill = new GameObject("DrillSettingData").AddComponent<DrillSettingData>();
            drill.UITime = uiTime;
            drill.PlayerID = PlayerId;

            new GameObject("SQSeverDataManager").AddComponent<SQSeverDataManager>();
            new GameObject("TimerManager").AddComponent<TimerManager>();
            var audio = new GameObject("AudioMag");
            audio.AddComponent<AudioSource>();
            audio.AddComponent<AudioMag>();
            new GameObject("ZEDManager").AddComponent<ZEDManager>();
            new GameObject("ZEDGestureCheck").AddComponent<ZEDGestureCheck>();

            BuildTopList(canvas);
            BuildRankView(canvas);

            var hint = Child(canvas, "UIHintPage");
            var hintPage = hint.AddComponent<UIHintPage>();
            hintPage.panel = Child(hint, "Panel");
            hintPage.messageText = Child(hintPage.panel, "MessageText").AddComponent<Text>();
            hintPage.closeBtn = Child(hintPage.panel, "CloseBtn").AddComponent<Button>();
            hintPage.panel.SetActive(false);

            var stop = Child(canvas, "StopDrillBtn");
            var stopBtn = stop.AddComponent<StopDrillBtn>();
            stopBtn.backBtn = Child(stop, "BackBtn").AddComponent<Button>();
            stopBtn.backBtn.gameObject.SetActive(false);
        }

        static void BuildTopList(GameObject canvas)
        {
            var top = Child(canvas, "TopListShow");
            var show = top.AddComponent<TopListShow>();
            show.scoreGo = Child(top, "ScoreGo");
            show.scoreText = Child(show.scoreGo, "ScoreText").AddComponent<Text>();
            show.timeGo = Child(top, "TimeGo");
            show.timeText = Child(show.timeGo, "TimeText").AddComponent<Text>();
            show.ballGo = Child(top, "BallGo");
            show.ballText = Child(show.ballGo, "BallText").AddComponent<Text>();
            show.lifeGo = Child(top, "LifeGo");
            show.lifeList = new System.Collections.Generic.List<GameObject>();
            for (int i = 0; i < 5; i++) show.lifeList.Add(Child(show.lifeGo, "Life" + i));
            show.rankListBtn = Child(top, "RankListBtn").AddComponent<Button>();
            foreach (var go in new[] { show.scoreGo, show.timeGo, show.ballGo, show.lifeGo, show.rankListBtn.gameObject })
                go.SetActive(false);
        }

        static void BuildRankView(GameObject canvas)
        {
            var view = Child(canvas, "RankView");
            Child(view, "CloseBtn").AddComponent<Button>();
            var score0 = Child(Child(view, "MyScore"), "Score0");
            foreach (var name in new[] { "ScoreText", "bestGrade", "historyRank" }) Child(score0, name).AddComponent<Text>();
            var rank5 = Child(view, "Rank5");
            for (int i = 0; i < 5; i++)
            {
                var row = Child(rank5, "Row" + i);
                Child(row, "RankIcon").AddComponent<Image>();
                foreach (var name in new[] { "RankValueText", "NameText", "ScoreText" }) Child(row, name).AddComponent<Text>();
            }
            var paging = Child(view, "Paging");
            Child(paging, "PrePageButton").AddComponent<Button>();
            Child(paging, "PageText").AddComponent<Text>();
            Child(paging, "NextPageButton").AddComponent<Button>();
            view.AddComponent<RankView>();
        }

        /// <summary>A new child of parent (active, at the parent's place).</summary>
        public static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        /// <summary>Starts the server stand-in on a free loopback port and points the client at it.</summary>
        public static void StartServer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var server = new SQServer.Server(DataFile());
            SQSeverDataManager.ServerUrl = "http://127.0.0.1:" + port + "/";
            server.Start(SQSeverDataManager.ServerUrl);
            Host.OnClose.Add(server.Stop);
        }

        /// <summary>The stand-in's data.json: beside the program (SQServer's build copies it), else stubs/SQServer/ above.</summary>
        static string DataFile()
        {
            string file = Path.Combine(AppContext.BaseDirectory, "data.json");
            for (var dir = new DirectoryInfo(Directory.GetCurrentDirectory()); !File.Exists(file) && dir != null; dir = dir.Parent)
                file = Path.Combine(dir.FullName, "stubs", "SQServer", "data.json");
            return file;
        }
    }
}
