/*
 * Builds and runs a video training page with two separate video sets, one read from the "VideosRS"
 * folder and one from the "VideosSY" folder under Application.dataPath. For each file it creates a
 * pair of list items: one under the "wm" list and one under the "fm" list of the matching play
 * window. Each item's play button hands the file path to that window's VideoPlayManager and starts
 * a shared countdown. Awake must resolve the scene references before Start wires buttons and
 * builds the lists. The lists, the countdown and the flags are static, so they outlive any one
 * instance of the page. Update counts the time down and, when it runs out, stops playback and
 * returns to the user list page.
 */
using DG.Tweening;
using RenderHeads.Media.AVProVideo;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

//视频功能代码
public class UIVideoPage: MonoBehaviour
{
    /// <summary>
    /// Static value. It is reset to -1 whenever either training window is opened, and set to the
    /// clicked item's sibling index within its list content when playback starts.
    /// </summary>
    public static int currVideoIndex = -1;  //当前正在播放视频的索引
    //视频播放时长
    private static bool Isinit=true;
    /// <summary>
    /// Remaining training time in seconds. Update subtracts Time.deltaTime from it while IsStart is
    /// true. A value of 0 or less blocks every play button.
    /// </summary>
    public static float videoDrillTime = 0;
    //控制开始计时
    public static bool IsStart = false;
    /// <summary>
    /// AVPro player that the countdown stops once the time runs out. It is assigned in the
    /// Inspector.
    /// </summary>
    public MediaPlayer avPro;
    private Button backMainMenuBtn; // 返回按钮
    private GameObject videoDrillBtn;// 视频训练按钮
    /// <summary>
    /// Each play window carries its own VideoPlayManager, and RS items only ever call
    /// playManagerRS. SY items call playManagerSY.
    /// </summary>
    private VideoPlayManager playManagerRS;
    private VideoPlayManager playManagerSY;
    Color textColor;
    /// <summary>
    /// Prefabs cloned once per video file. wmVideoItem goes into the "wm" list and fmVideoItem into
    /// the "fm" list. Both must have "playBtn" and "nameText" children, or the loaders fail.
    /// </summary>
    public GameObject wmVideoItem;
    public GameObject fmVideoItem;
    private Button RSVideoDrillBtn;// 弱视视频训练按钮
    private Button SYVideoDrillBtn;// 双眼视视频训练按钮
    /// <summary>
    /// The "Content" transforms of each window's two scroll views. They are the parents for the
    /// instantiated items, and the Empty methods clear them.
    /// </summary>
    private Transform _wmVideoListRS, _fullVideoListRS,_wmVideoListSY, _fullVideoListSY;
    private GameObject videoPlayWindowRS,videoPlayWindowSY;
    /// <summary>
    /// Full paths returned by Directory.GetFiles. They are static so a later instance can rebuild
    /// its items without scanning the disk.
    /// </summary>
    public static List<string> videoListRS;//RS视频名列表
    public static List<string> videoListSY;//SY视频名列表
    private Button reLoadBtnRS;//RS刷新按钮
    private Button reLoadBtnSY;//SY刷新按钮
    private Text currentVideoNameRS;//RS当前播放的视频名
    private Text currentVideoNameSY;//SY当前播放的视频名
    /// <summary>
    /// Resolving references here, before Start, ensures setBtnAddlisenter and the loaders never see
    /// null fields.
    /// </summary>
    private void Awake()
    {
        findNeedComponent();
    }

    private void Start()
    {
        ColorUtility.TryParseHtmlString("#32C1CF", out textColor);
        setBtnAddlisenter();
        // The page starts hidden. The rest of Start still runs, so the lists are built while the
        // page is inactive.
        this.gameObject.SetActive(false);
        // Isinit is static, so only the first Start in the process scans the folders. Later
        // instances rebuild from videoListRS and videoListSY, and the Reload buttons are the way
        // to rescan.
        if(Isinit)
        {
            EmptyVideoListRS();
            EmptyVideoListSY();
            LoadVideoAllFileRS();
            LoadVideoAllFileSY();
            Isinit = false;
        }
        else
        {
            EmptyVideoListRS();
            EmptyVideoListSY();
            // Recreates both item sets from the cached paths. It depends on the lists having been
            // filled by an earlier first-run load.
            IsNotInitLoadVideo();
        }

    }

    private void Update()
    {
        PlayTimeCutdown();
    }

    /// <summary>
    /// 时间倒计时
    /// </summary>
    private void PlayTimeCutdown()
    {
        // The countdown runs only after a play click has set IsStart. Opening a window or pausing
        // does not start it.
        if (IsStart)
        {
            videoDrillTime -= Time.deltaTime;
        }
        // IsStart is left true here. The block stops repeating only because the page is
        // deactivated below, and an inactive object gets no Update.
        if (videoDrillTime<=0&& IsStart)
        {
            //弹窗提醒 并关闭视频播放 显示好之前的界面
            MenuScene.isOpen = false;   //离开菜单界面

            AudioMag.Instance().PlayAudio(AudioTypeEnum.Btn, "MenuSelectionButtonSoundEffects");

            // Stops the Inspector-assigned player. Both windows' "wm" and "fm" views are then
            // hidden, whichever set was playing.
            avPro.Control.Stop();
            videoPlayWindowRS.transform.Find("wm").gameObject.SetActive(false);
            videoPlayWindowSY.transform.Find("wm").gameObject.SetActive(false);
            videoPlayWindowRS.transform.Find("fm").gameObject.SetActive(false);
            videoPlayWindowSY.transform.Find("fm").gameObject.SetActive(false);
            // The steps from here match OnbackMainMenuBtn: hide this page, show the user list
            // page, and clear the highlight on the top-bar video button.
            this.gameObject.SetActive(false);
            this.transform.parent.Find("UserListPage").gameObject.SetActive(true);
            this.transform.parent.Find("UserListPage/UserListViewPage").gameObject.SetActive(true);
            videoDrillBtn.transform.Find("IsChoose").gameObject.SetActive(false);
            videoDrillBtn.transform.Find("Text").GetComponent<Text>().color = Color.white;
            //弹窗提醒
            UnitySingleton<HintTextController>.Instance.HintMessage("训练时长到了！");
            // Restores the mouse cursor, which may have been hidden elsewhere during playback.
            Cursor.visible = true;
        }
    }

    /// <summary>
    /// 找到组件节点
    /// </summary>
    private void findNeedComponent()
    {
        // Transform.Find returns null for a missing path, so any renamed node in the hierarchy
        // makes the following GetComponent call throw.
        backMainMenuBtn = this.transform.Find("backBtn").GetComponent<Button>();
        // This button sits in a sibling panel under the parent, not under this page. The page
        // therefore assumes a fixed parent layout.
        videoDrillBtn = this.transform.parent.Find("BG/TopPanelBtn/VideoDrillBtn").gameObject;
        videoPlayWindowRS = this.transform.Find("VideoPlayPageRS").gameObject;
        videoPlayWindowSY = this.transform.Find("VideoPlayPageSY").gameObject;
        reLoadBtnRS = this.transform.Find("VideoPlayPageRS/wm/videoList/ReLoadBtn").GetComponent<Button>();
        reLoadBtnSY = this.transform.Find("VideoPlayPageSY/wm/videoList/ReLoadBtn").GetComponent<Button>();
        currentVideoNameRS = videoPlayWindowRS.transform.Find("wm/currentPlayingName").GetComponent<Text>();
        currentVideoNameSY = videoPlayWindowSY.transform.Find("wm/currentPlayingName").GetComponent<Text>();
        RSVideoDrillBtn = this.transform.Find("AllDrillVideo/RSItem/Button").GetComponent<Button>();
        SYVideoDrillBtn = this.transform.Find("AllDrillVideo/SYItem/Button").GetComponent<Button>();
        _wmVideoListRS = this.transform.Find("VideoPlayPageRS/wm/videoList/Scroll View/Viewport/Content");
        _fullVideoListRS = this.transform.Find("VideoPlayPageRS/fm/videoList/Scroll View/Viewport/Content");
        _wmVideoListSY = this.transform.Find("VideoPlayPageSY/wm/videoList/Scroll View/Viewport/Content");
        _fullVideoListSY = this.transform.Find("VideoPlayPageSY/fm/videoList/Scroll View/Viewport/Content");
        playManagerRS = this.transform.Find("VideoPlayPageRS").GetComponent<VideoPlayManager>();
        playManagerSY = this.transform.Find("VideoPlayPageSY").GetComponent<VideoPlayManager>();
    }

    /// <summary>
    /// 设置按钮相关
    /// </summary>
    private void setBtnAddlisenter()
    {
        // Run once per instance from Start. Calling it again would add duplicate listeners.
        backMainMenuBtn.onClick.AddListener(OnbackMainMenuBtn);
        RSVideoDrillBtn.onClick.AddListener(OnRSVideoDrillBtn);
        SYVideoDrillBtn.onClick.AddListener(OnSYVideoDrillBtn);
        reLoadBtnRS.onClick.AddListener(OnReLoadBtnRS);
        reLoadBtnSY.onClick.AddListener(OnReLoadBtnSY);
    }

    /// <summary>
    /// 弱视刷新按钮
    /// </summary>
    private void OnReLoadBtnRS()
    {
        // Clears before reloading, because the loader always appends new items to the existing
        // content.
        EmptyVideoListRS();
        LoadVideoAllFileRS();
    }

    /// <summary>
    /// 双眼刷新按钮
    /// </summary>
    private void OnReLoadBtnSY()
    {
        EmptyVideoListSY();
        LoadVideoAllFileSY();
    }

    /// <summary>
    /// 清空视频列表RS
    /// </summary>
    private void EmptyVideoListRS()
    {
        // The "fm" list is cleared only when the "wm" list has children. The two lists are
        // expected to hold matching item pairs.
        if (_wmVideoListRS.transform.childCount>0)
        {
            // Destroy is deferred to the end of the frame, so childCount and the indices stay
            // stable during the loop and every child is visited.
            for (int i = 0; i < _wmVideoListRS.transform.childCount; i++)
            {
                Destroy(_wmVideoListRS.GetChild(i).gameObject);
            }
            for (int i = 0; i < _fullVideoListRS.transform.childCount; i++)
            {
                Destroy(_fullVideoListRS.GetChild(i).gameObject);
            }
        }
    }
    /// <summary>
    /// 清空视频列表SY
    /// </summary>
    private void EmptyVideoListSY()
    {
        if (_wmVideoListSY.transform.childCount > 0)
        {
            for (int i = 0; i < _wmVideoListSY.transform.childCount; i++)
            {
                Destroy(_wmVideoListSY.GetChild(i).gameObject);
            }
            for (int i = 0; i < _fullVideoListSY.transform.childCount; i++)
            {
                Destroy(_fullVideoListSY.GetChild(i).gameObject);
            }
        }
    }
    /// <summary>
    /// 返回按钮
    /// </summary>
    private void OnbackMainMenuBtn()
    {
        // Does not stop the player or reset IsStart or videoDrillTime. A running countdown keeps
        // its value for the next visit.
        MenuScene.isOpen = false;   //离开菜单界面

        AudioMag.Instance().PlayAudio(AudioTypeEnum.Btn, "MenuSelectionButtonSoundEffects");
        this.gameObject.SetActive(false);
        this.transform.parent.Find("UserListPage").gameObject.SetActive(true);
        this.transform.parent.Find("UserListPage/UserListViewPage").gameObject.SetActive(true);
        videoDrillBtn.transform.Find("IsChoose").gameObject.SetActive(false);
        videoDrillBtn.transform.Find("Text").GetComponent<Text>().color = Color.white;
    }

    /// <summary>
    /// 弱视视频训练按钮
    /// </summary>
    private void OnRSVideoDrillBtn()
    {
        // Shows the RS window's list view and hides the SY window, so only one training set is
        // visible at a time.
        AudioMag.Instance().PlayAudio(AudioTypeEnum.Btn, "MenuSelectionButtonSoundEffects");
        videoPlayWindowRS.SetActive(true);
        videoPlayWindowRS.transform.Find("wm").gameObject.SetActive(true);
        videoPlayWindowSY.SetActive(false);
        //显示弱视训练时长 按分钟算
        if (videoDrillTime<=0)
        {
            Debug.Log("调用了弱视训练 训练时间为空" + videoDrillTime);
            videoPlayWindowRS.transform.Find("wm/videoList/videoDrillTimeInput").GetComponent<InputField>().text = "0";
        }
        else
        {
            videoPlayWindowRS.transform.Find("wm/videoList/videoDrillTimeInput").GetComponent<InputField>().text = ((int)(videoDrillTime / 60)+1).ToString();
        }

        // No item is current until a play button is pressed in the newly opened window.
        currVideoIndex = -1;
    }

    /// <summary>
    /// 双眼视频训练按钮
    /// </summary>
    private void OnSYVideoDrillBtn()
    {
        AudioMag.Instance().PlayAudio(AudioTypeEnum.Btn, "MenuSelectionButtonSoundEffects");
        videoPlayWindowSY.SetActive(true);
        videoPlayWindowSY.transform.Find("wm").gameObject.SetActive(true);
        videoPlayWindowRS.SetActive(false);
        if (videoDrillTime <= 0)
        {
            Debug.Log("调用了双眼视训练 训练时间为空" + videoDrillTime);
            videoPlayWindowSY.transform.Find("wm/videoList/videoDrillTimeInput").GetComponent<InputField>().text = "0";
        }
        else
        {
            videoPlayWindowSY.transform.Find("wm/videoList/videoDrillTimeInput").GetComponent<InputField>().text = ((int)(videoDrillTime / 60)+1).ToString();
        }

        currVideoIndex = -1;
    }

    /// <summary>
    /// 获取视频文件夹里所有视频
    /// </summary>
    private void LoadVideoAllFileRS()
    {
        // Each pattern is searched separately, and the results are joined below.
        string type = "*.mp4|*.mov";
        var serchPatterns = type.Split('|');
        videoListRS = new List<string>();
        // The folder sits next to the build's data, not inside Resources. Directory.GetFiles
        // throws if the folder does not exist, and then no items are built.
        string path= Application.dataPath + "/VideosRS";
        foreach (var serchPattern in serchPatterns)
        {
            var files = Directory.GetFiles(path, serchPattern);
            for (int i = 0; i < files.Length; i++)
            {
                // filePath is declared inside the loop body, so each listener below captures its
                // own path rather than the last one.
                string filePath = files[i];
                // Keeps each path once in the static list. This is the list that
                // IsNotInitLoadVideo later iterates.
                if (!videoListRS.Contains(filePath))
                {
                    videoListRS.Add(filePath);
                }
                // Directory.GetFiles joins the folder and the file name with the host's separator
                // (a backslash on Windows), so the last element is the file name. Dropping the last
                // four characters removes ".mp4" or ".mov", e.g.
                // "C:/App/Game_Data/VideosRS\intro.mp4" gives "intro".
                string[] name = filePath.Substring(0, filePath.Length - 4).Split(Path.DirectorySeparatorChar);//字符串切割 把名字取出来
                string videoName = name[name.Length - 1];
                // The two clones are created as a pair, so each "wm" item has an "fm" twin showing
                // the same name and path.
                GameObject wmVideoRS = Instantiate(wmVideoItem, _wmVideoListRS.transform);
                GameObject fmVideoRS = Instantiate(fmVideoItem, _fullVideoListRS.transform);
                Button playBtnwmRS = wmVideoRS.transform.Find("playBtn").GetComponent<Button>();
                Text nameTextRS = wmVideoRS.transform.Find("nameText").GetComponent<Text>();
                Button playBtnfmRS = fmVideoRS.transform.Find("playBtn").GetComponent<Button>();
                Text nameTextfmRS = fmVideoRS.transform.Find("nameText").GetComponent<Text>();
                nameTextRS.text = videoName;
                nameTextfmRS.text = videoName;
                // Every play listener first checks the remaining time. With none left, it shows
                // the top-up message and plays nothing.
                playBtnwmRS.onClick.AddListener(() =>
                {
                    AudioMag.Instance().PlayAudio(AudioTypeEnum.Btn, "MenuSelectionButtonSoundEffects");
                    if (videoDrillTime <= 0)
                    {
                        UnitySingleton<HintTextController>.Instance.TopupSaveMessage();
                        return;
                    }
                    // The substring covers the whole string, so the full path is passed unchanged.
                    playManagerRS.setViodeoPlayBtn(filePath.Substring(0, filePath.Length));
                    currentVideoNameRS.text = videoName;
                    // Records where the clicked item sits in its content. Only the "wm" button
                    // also updates the "now playing" label.
                    currVideoIndex = wmVideoRS.transform.GetSiblingIndex();
                    // Playing any item starts or resumes the shared countdown in Update.
                    IsStart = true;
                    Debug.Log(currVideoIndex);
                });
                playBtnfmRS.onClick.AddListener(() =>
                {
                    AudioMag.Instance().PlayAudio(AudioTypeEnum.Btn, "MenuSelectionButtonSoundEffects");
                    if (videoDrillTime <= 0)
                    {
                        UnitySingleton<HintTextController>.Instance.TopupSaveMessage();
                        return;
                    }
                    playManagerRS.setViodeoPlayBtn(filePath.Substring(0, filePath.Length));
                    // The "fm" button does not change currentVideoNameRS, so the label keeps the
                    // previously shown name.
                    currVideoIndex = fmVideoRS.transform.GetSiblingIndex();
                    IsStart = true;
                    Debug.Log(currVideoIndex);
                });


            }

        }
    }
    /// <summary>
    /// 获取视频文件夹里所有视频
    /// </summary>
    private void LoadVideoAllFileSY()
    {
        string type = "*.mp4|*.mov";
        var serchPatterns = type.Split('|');
        // A new list replaces the old one, so a reload forgets paths for files that were removed
        // from the folder.
        videoListSY = new List<string>();
        string path = Application.dataPath + "/VideosSY";
        foreach (var serchPattern in serchPatterns)
        {
            var files = Directory.GetFiles(path, serchPattern);
            for (int i = 0; i < files.Length; i++)
            {
                string filePath = files[i];
                if (!videoListSY.Contains(filePath))
                {
                    videoListSY.Add(filePath);
                }
                string[] name = filePath.Substring(0, filePath.Length - 4).Split(Path.DirectorySeparatorChar);//字符串切割 把名字取出来
                string videoName = name[name.Length - 1];
                GameObject wmVideoSY = Instantiate(wmVideoItem, _wmVideoListSY.transform);
                GameObject fmVideoSY = Instantiate(fmVideoItem, _fullVideoListSY.transform);
                Button playBtnwmSY = wmVideoSY.transform.Find("playBtn").GetComponent<Button>();
                Text nameTextSY = wmVideoSY.transform.Find("nameText").GetComponent<Text>();
                Button playBtnfmSY = fmVideoSY.transform.Find("playBtn").GetComponent<Button>();
                Text nameTextfmSY = fmVideoSY.transform.Find("nameText").GetComponent<Text>();
                nameTextSY.text = videoName;
                nameTextfmSY.text = videoName;
                playBtnwmSY.onClick.AddListener(() =>
                {
                    AudioMag.Instance().PlayAudio(AudioTypeEnum.Btn, "MenuSelectionButtonSoundEffects");
                    if (videoDrillTime <= 0)
                    {
                        UnitySingleton<HintTextController>.Instance.TopupSaveMessage();
                        return;
                    }
                    // SY items route to the SY window's manager. Otherwise the listener matches
                    // the RS version above.
                    playManagerSY.setViodeoPlayBtn(filePath.Substring(0, filePath.Length));
                    currentVideoNameSY.text = videoName;
                    currVideoIndex = fmVideoSY.transform.GetSiblingIndex();
                    IsStart = true;
                    Debug.Log(currVideoIndex);
                });
                playBtnfmSY.onClick.AddListener(() =>
                {
                    AudioMag.Instance().PlayAudio(AudioTypeEnum.Btn, "MenuSelectionButtonSoundEffects");
                    if (videoDrillTime <= 0)
                    {
                        UnitySingleton<HintTextController>.Instance.TopupSaveMessage();
                        return;
                    }
                    playManagerSY.setViodeoPlayBtn(filePath.Substring(0, filePath.Length));
                    currVideoIndex = fmVideoSY.transform.GetSiblingIndex();
                    IsStart = true;
                    Debug.Log(currVideoIndex);
                });


            }

        }
    }

    /// <summary>
    ///  非首次加载时按已有列表重新生成视频条目
    /// </summary>
    private void IsNotInitLoadVideo()
    {
        //RS的重新生成
        foreach (var filePath in videoListRS)
        {
            // The name is derived from the cached path exactly as in the loaders, so rebuilt items
            // show the same labels as the first build.
            string[] name = filePath.Substring(0, filePath.Length - 4).Split(Path.DirectorySeparatorChar);//字符串切割 把名字取出来
            string videoName = name[name.Length - 1];
            GameObject wmVideoRS = Instantiate(wmVideoItem, _wmVideoListRS.transform);
            GameObject fmVideoRS = Instantiate(fmVideoItem, _fullVideoListRS.transform);
            Button playBtnwmRS = wmVideoRS.transform.Find("playBtn").GetComponent<Button>();
            Text nameTextRS = wmVideoRS.transform.Find("nameText").GetComponent<Text>();
            Button playBtnfmRS = fmVideoRS.transform.Find("playBtn").GetComponent<Button>();
            Text nameTextfmRS = fmVideoRS.transform.Find("nameText").GetComponent<Text>();
            nameTextRS.text = videoName;
            nameTextfmRS.text = videoName;
            // These listeners duplicate the loaders' behaviour. A change to play handling has to
            // be made in the loaders and here alike.
            playBtnwmRS.onClick.AddListener(() =>
            {
                AudioMag.Instance().PlayAudio(AudioTypeEnum.Btn, "MenuSelectionButtonSoundEffects");
                if (videoDrillTime <= 0)
                {
                    UnitySingleton<HintTextController>.Instance.TopupSaveMessage();
                    return;
                }
                playManagerRS.setViodeoPlayBtn(filePath.Substring(0, filePath.Length));
                currVideoIndex = wmVideoRS.transform.GetSiblingIndex();
                currentVideoNameRS.text = videoName;
                IsStart = true;
                Debug.Log(currVideoIndex);
            });
            playBtnfmRS.onClick.AddListener(() =>
            {
                AudioMag.Instance().PlayAudio(AudioTypeEnum.Btn, "MenuSelectionButtonSoundEffects");
                if (videoDrillTime <= 0)
                {
                    UnitySingleton<HintTextController>.Instance.TopupSaveMessage();
                    return;
                }
                playManagerRS.setViodeoPlayBtn(filePath.Substring(0, filePath.Length));
                currVideoIndex = fmVideoRS.transform.GetSiblingIndex();
                IsStart = true;
                Debug.Log(currVideoIndex);
            });
        }
        //SY的重新生成
        foreach (var filePath in videoListSY)
        {
            // Rebuilds the SY items from the cached paths, in the same way as the RS loop above.
            string[] name = filePath.Substring(0, filePath.Length - 4).Split(Path.DirectorySeparatorChar);//字符串切割 把名字取出来
            string videoName = name[name.Length - 1];
            GameObject wmVideoSY = Instantiate(wmVideoItem, _wmVideoListSY.transform);
            GameObject fmVideoSY = Instantiate(fmVideoItem, _fullVideoListSY.transform);
            Button playBtnwmSY = wmVideoSY.transform.Find("playBtn").GetComponent<Button>();
            Text nameTextSY = wmVideoSY.transform.Find("nameText").GetComponent<Text>();
            Button playBtnfmSY = fmVideoSY.transform.Find("playBtn").GetComponent<Button>();
            Text nameTextfmSY = fmVideoSY.transform.Find("nameText").GetComponent<Text>();
            nameTextSY.text = videoName;
            nameTextfmSY.text = videoName;
            playBtnwmSY.onClick.AddListener(() =>
            {
                AudioMag.Instance().PlayAudio(AudioTypeEnum.Btn, "MenuSelectionButtonSoundEffects");
                if (videoDrillTime <= 0)
                {
                    UnitySingleton<HintTextController>.Instance.TopupSaveMessage();
                    return;
                }
                playManagerSY.setViodeoPlayBtn(filePath.Substring(0, filePath.Length));
                currVideoIndex = fmVideoSY.transform.GetSiblingIndex();
                currentVideoNameSY.text = videoName;
                IsStart = true;
                Debug.Log(currVideoIndex);
            });
            playBtnfmSY.onClick.AddListener(() =>
            {
                AudioMag.Instance().PlayAudio(AudioTypeEnum.Btn, "MenuSelectionButtonSoundEffects");
                if (videoDrillTime <= 0)
                {
                    UnitySingleton<HintTextController>.Instance.TopupSaveMessage();
                    return;
                }
                playManagerSY.setViodeoPlayBtn(filePath.Substring(0, filePath.Length));
                currVideoIndex = fmVideoSY.transform.GetSiblingIndex();
                IsStart = true;
                Debug.Log(currVideoIndex);
            });
        }
    }


}
