using System.IO;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// MainScene's video training page (VideoDrillPage, under the menu), with the objects UIVideoPage looks up:
    /// backBtn, AllDrillVideo/{RSItem,SYItem}/Button, and VideoPlayPageRS/SY (VideoPlayManager, hidden) each with
    /// wm/{currentPlayingName, videoList/{ReLoadBtn, videoDrillTimeInput, Scroll View/Viewport/Content}} and
    /// fm/videoList/Scroll View/Viewport/Content (both hidden). The row prefabs (VideoItem, FullVideoItem) have
    /// playBtn and nameText. One MediaPlayer (AVProPlayer) plays for both windows: it is the page's avPro, the
    /// only player UIVideoPage stops when the time runs out. UIVideoPage's Start (when the page first opens) hides
    /// the page and reads Application.dataPath/VideosRS and /VideosSY; the builder makes these folders in the
    /// host's data folder when it lacks them (the player's data folder ships with them).
    /// </summary>
    public static class MenuVideoPages
    {
        public static void BuildVideoDrillPage(Transform menu)
        {
            Directory.CreateDirectory(Application.dataPath + "/VideosRS");
            Directory.CreateDirectory(Application.dataPath + "/VideosSY");

            var page = new GameObject("VideoDrillPage");
            page.transform.SetParent(menu, false);
            GameCommon.Child(page, "backBtn").AddComponent<Button>();
            var all = GameCommon.Child(page, "AllDrillVideo");
            GameCommon.Child(GameCommon.Child(all, "RSItem"), "Button").AddComponent<Button>();
            GameCommon.Child(GameCommon.Child(all, "SYItem"), "Button").AddComponent<Button>();
            var player = GameCommon.Child(page, "AVProPlayer").AddComponent<MediaPlayer>();
            PlayPage(page, "VideoPlayPageRS", player);
            PlayPage(page, "VideoPlayPageSY", player);

            var video = page.AddComponent<UIVideoPage>();
            video.avPro = player;
            video.wmVideoItem = Row("VideoItem");
            video.fmVideoItem = Row("FullVideoItem");
        }

        static void PlayPage(GameObject page, string name, MediaPlayer player)
        {
            var window = GameCommon.Child(page, name);
            window.AddComponent<VideoPlayManager>().mediaPlayer = player;
            var wm = GameCommon.Child(window, "wm");
            GameCommon.Child(wm, "currentPlayingName").AddComponent<Text>();
            var list = VideoList(wm);
            GameCommon.Child(list, "ReLoadBtn").AddComponent<Button>();
            GameCommon.Child(list, "videoDrillTimeInput").AddComponent<InputField>();
            var fm = GameCommon.Child(window, "fm");
            VideoList(fm);
            wm.SetActive(false);
            fm.SetActive(false);
            window.SetActive(false);
        }

        static GameObject VideoList(GameObject layout)
        {
            var list = GameCommon.Child(layout, "videoList");
            GameCommon.Child(GameCommon.Child(GameCommon.Child(list, "Scroll View"), "Viewport"), "Content");
            return list;
        }

        static GameObject Row(string name)
        {
            var row = EngineHost.MakeAsset(new GameObject(name));
            GameCommon.Child(row, "playBtn").AddComponent<Button>();
            GameCommon.Child(row, "nameText").AddComponent<Text>();
            return row;
        }
    }
}
