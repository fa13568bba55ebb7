/*
 * Drives the main menu. On Start it hides the loading background, finds its child pages and tab
 * buttons by path, wires the buttons and shows the user list. Each tab handler stops any running
 * drill, backs out of the game page, highlights its own tab in the accent colour while turning the
 * others white, hides every child of the user list page and shows one page. The static isOpen flag
 * keeps the video page up: while it is set, Update reopens that page whenever it becomes inactive.
 * UpLog closes the logger, uploads its file over SFTP, disconnects after a delay and reopens the
 * logger.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UPLoadSFTP;

public class MenuScene : MonoBehaviour
{
    //UI组件
    public static string ADMINID;
    public static _User _USER;
    GameObject userListPage;
    GameObject addUserPage;
    GameObject videoDrillPage;
    GameObject hospitalInfoPage;
    GameObject closeDownPage;
    Button addUserBtn;
    Button TitleBtn;
    GameObject addUserBtnChooseObj;
    Text addUserBtnText;
    Button videoDrillBtn;
    GameObject videoDrillBtnChooseObj;
    Text videoDrillBtnText;
    Button hospitalInfoBtn;
    GameObject hospitalInfoBtnChooseObj;
    Text hospitalInfoBtnText;
    Button closeDownBtn;
    Text closeDownBtnText;
    Color textColor;

    //视频弹窗
    public static bool isOpen;
    // Start is called before the first frame update
    void Start()
    {
        UILoadBG.ins.BG.gameObject.SetActive(false);
        // The parsed colour marks the selected tab's text; unselected tabs are set back to white.
        ColorUtility.TryParseHtmlString("#32C1CF", out textColor);
        GetUIComponent();
        GetAdminData();
        userListPage.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        // isOpen is static, so it outlives this component. The add-user and hospital handlers
        // clear it.
        if (isOpen)
        {
            if(!videoDrillPage.activeInHierarchy)
            {
                OnVideoDrillBtnClick();
            }
        }
    }

    /// <summary>
    /// Every path must exist under this transform: Find returns null for a missing one, and the
    /// following gameObject or GetComponent access then throws. Listeners are attached last, once
    /// all references are set.
    /// </summary>
    void GetUIComponent()
    {
        userListPage = transform.Find("UserListPage").gameObject;
        addUserPage = transform.Find("AddUserPage").gameObject;
        videoDrillPage = transform.Find("VideoDrillPage").gameObject;
        hospitalInfoPage = transform.Find("HospitalInfoPage").gameObject;
        closeDownPage = transform.Find("CloseDownPage").gameObject;
        addUserBtn = transform.Find("BG/TopPanelBtn/AddUserBtn").GetComponent<Button>();
        TitleBtn = transform.Find("BG/TitleLog").GetComponent<Button>();
        videoDrillBtn = transform.Find("BG/TopPanelBtn/VideoDrillBtn").GetComponent<Button>();
        hospitalInfoBtn = transform.Find("BG/TopPanelBtn/HospitalInfoBtn").GetComponent<Button>();
        closeDownBtn = transform.Find("BG/CloseDownBtn").GetComponent<Button>();
        addUserBtnChooseObj = addUserBtn.transform.Find("IsChoose").gameObject;
        videoDrillBtnChooseObj = videoDrillBtn.transform.Find("IsChoose").gameObject;
        hospitalInfoBtnChooseObj = hospitalInfoBtn.transform.Find("IsChoose").gameObject;
        addUserBtnText = addUserBtn.GetComponentInChildren<Text>();
        videoDrillBtnText = videoDrillBtn.GetComponentInChildren<Text>();
        hospitalInfoBtnText = hospitalInfoBtn.GetComponentInChildren<Text>();
        closeDownBtnText = closeDownBtn.GetComponentInChildren<Text>();
        SetUIEvent();
    }
    
    public void GetAdminData()
    {
    }

    void SetUIEvent()
    {
        addUserBtn.onClick.AddListener(OnAddUserBtnClick);
        videoDrillBtn.onClick.AddListener(OnVideoDrillBtnClick);
        hospitalInfoBtn.onClick.AddListener(OnHospitalInfoBtnClick);
        closeDownBtn.onClick.AddListener(OnShutDownBtnClick);
    }

    /// <summary>
    /// Deactivates every active direct child of the user list page. These include the two panels
    /// that DrillSettingData finds under an object of the same name.
    /// </summary>
    void UserListPageClose()
    {
        for (int i = 0; i < userListPage.transform.childCount; i++)
        {
            if (userListPage.transform.GetChild(i).gameObject.activeSelf)
            { 
               userListPage.transform.GetChild(i).gameObject.SetActive(false); 
            }
        }
    }

    public void OnAddUserBtnClick()
    {
        // StopDrillBtn.inst is used without a null check here, unlike UIGamePage.Instance on the
        // next line, so it must exist.
        StopDrillBtn.inst.OnStopDrill();
        if (UIGamePage.Instance != null) UIGamePage.Instance.OnBackPlane();
        addUserBtnChooseObj.SetActive(true);
        addUserBtnText.color = textColor;
        videoDrillBtnChooseObj.SetActive(false);
        videoDrillBtnText.color = Color.white;
        hospitalInfoBtnChooseObj.SetActive(false);
        hospitalInfoBtnText.color = Color.white;
        UserListPageClose();
        videoDrillPage.SetActive(false);
        hospitalInfoPage.SetActive(false);
        addUserPage.SetActive(true);
        isOpen = false;
        AudioMag.Instance().PlayAudio(AudioTypeEnum.Btn, "MenuSelectionButtonSoundEffects");
    }
    public void OnVideoDrillBtnClick()
    {
        StopDrillBtn.inst.OnStopDrill();
        if (UIGamePage.Instance != null) UIGamePage.Instance.OnBackPlane();

        // Because isOpen is set before the page is shown, Update calls this handler again if
        // anything later deactivates the page.
        isOpen = true;
        videoDrillPage.SetActive(true);
        videoDrillPage.transform.Find("AllDrillVideo").gameObject.SetActive(true);
        videoDrillBtnChooseObj.SetActive(true);
        videoDrillBtnText.color = textColor;
        // Resets UIVideoPage.IsStart each time the video tab is opened.
        UIVideoPage.IsStart = false;
        addUserBtnChooseObj.SetActive(false);
        addUserBtnText.color = Color.white;
        hospitalInfoBtnChooseObj.SetActive(false);
        hospitalInfoBtnText.color = Color.white;
        UserListPageClose();
        hospitalInfoPage.SetActive(false);
        addUserPage.SetActive(false);
        AudioMag.Instance().PlayAudio(AudioTypeEnum.Btn, "MenuSelectionButtonSoundEffects");
        Debug.Log("我执行了：----------------------" + videoDrillPage.activeInHierarchy);
    }

    public void OnHospitalInfoBtnClick()
    {
        StopDrillBtn.inst.OnStopDrill();
        if (UIGamePage.Instance != null) UIGamePage.Instance.OnBackPlane();
        hospitalInfoBtnChooseObj.SetActive(true);
        hospitalInfoBtnText.color = textColor;
        videoDrillBtnChooseObj.SetActive(false);
        videoDrillBtnText.color = Color.white;
        addUserBtnChooseObj.SetActive(false);
        addUserBtnText.color = Color.white;
        UserListPageClose();
        videoDrillPage.SetActive(false);
        addUserPage.SetActive(false);
        hospitalInfoPage.SetActive(true);
        isOpen = false;
        AudioMag.Instance().PlayAudio(AudioTypeEnum.Btn, "MenuSelectionButtonSoundEffects");
    }

    /// <summary>
    /// Only opens the confirm page and tints this button; the other tabs and pages stay as they
    /// are.
    /// </summary>
    public void OnShutDownBtnClick()
    {
        closeDownBtnText.color = textColor;
        closeDownPage.SetActive(true);
        AudioMag.Instance().PlayAudio(AudioTypeEnum.Btn, "MenuSelectionButtonSoundEffects");
    }
    private void UpLog()
    {
        
        UnityEngine.Debug.Log("开始提交日志=============================》");
        // Closing the logger disposes its writer, so the log file is released before it is read
        // for upload. Open at the end starts a new session appended to the same file.
        LoggerTool.Close();
        string fileName = "ZED_log.log";
        string logFilePath1 = string.Empty;
        string logFilePath = string.Empty;
        logFilePath = Path.Combine(Path.Combine(Application.persistentDataPath, "Logs/"), fileName);

        UPLoadSFTP.SFTPHelper sftp = new UPLoadSFTP.SFTPHelper("203.0.113.10", "145", "root", "YOUR_SFTP_PASSWORD");//配置为自己的
        sftp.Connect();
        // Each directory level is checked and created separately, from the download folder down to
        // a folder per UserData.account.
        if (!sftp.DirectoryIsExist("/data/download/"))
        {
            sftp.MakeDir("/data/download/");
        }
        if (!sftp.DirectoryIsExist("/data/download/Log_Software/"))
        {
            sftp.MakeDir("/data/download/Log_Software");
        }
        if (!sftp.DirectoryIsExist("/data/download/Log_Software/ZED/"))
        {
            sftp.MakeDir("/data/download/Log_Software/ZED");
        }
        if (!sftp.DirectoryIsExist("/data/download/Log_Software/ZED/"+ UserData.account+"/"))
        {
            sftp.MakeDir("/data/download/Log_Software/ZED/" + UserData.account + "/");
        }
        // The remote name joins the account, a timestamp down to the millisecond and the local
        // file name, so repeated uploads do not overwrite one another.
        sftp.Put(logFilePath, "/data/download/Log_Software/ZED/" + UserData.account + "/" + UserData.account +"_"+ System.DateTime.Now.ToString("yyyyMMdd_HH_mm_ss_fff") +"_"+ fileName);

        // Disconnect is deferred by one second through a coroutine instead of running right after
        // Put.
        coroutine = Disconnect(1, () =>
        {
            sftp.Disconnect();
        });
        StartCoroutine(coroutine);
        LoggerTool.Open();
    }
    IEnumerator coroutine;
    bool isCoroutineRunning;
    /// <summary>
    /// Waits waitTime seconds, then runs act. isCoroutineRunning marks the wait so that OnDestroy
    /// knows whether to stop it.
    /// </summary>
    IEnumerator Disconnect(float waitTime, Action act)
    {
        isCoroutineRunning = true;
        yield return new WaitForSeconds(waitTime);
        act?.Invoke();
        isCoroutineRunning = false;
    }
    private void OnDestroy()
    {
        // If the menu is destroyed during the wait, the coroutine is stopped and act never runs.
        // LoggerTool.Open does nothing when a logger already exists.
        if (isCoroutineRunning)
            StopCoroutine(coroutine);
        LoggerTool.Open();
    }
}
