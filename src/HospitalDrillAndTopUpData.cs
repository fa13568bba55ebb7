/*
 * Runs a statistics form for course counts and top-ups. Start caches the form's texts and buttons
 * by child path, wires three buttons and fills both date fields with today. The inquiry button
 * copies the chosen dates into the result labels, turns them into a Unix-second range and passes
 * it with the current user ID to SQSeverDataManager while a loading image shows.
 * GetUserDrillTopUpCount later writes the two counts back into the form. The back and confirm
 * buttons hide this page and show other pages, and Awake publishes the instance through a static
 * field.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// 医院课程和充值信息
/// </summary>
public class HospitalDrillAndTopUpData : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the latest instance, so code elsewhere can reach GetUserDrillTopUpCount
    /// through it.
    /// </summary>
    public static HospitalDrillAndTopUpData Instance;
    private string _adminId;
    public GameObject UserListPage;
    public GameObject HospitalInfoPage;
    public GameObject HospitalInfoBtnChooseObj;
    public Text HospitalInfoBtnText;
    public GameObject HospitalInfoMainPage;
    private Text _textSelectStartTime, _textSelectEndTime, _textResultStartTime, _textResultEndTime;
    private Text _textUserDrillCount, _textUserTopUpCount;
    private Button _userDrillBtn,sureStatBtn,backBtn;
    /// <summary>
    /// Stays true until Start ends, so the OnEnable that Unity runs before Start skips
    /// SetStartUserData while the Text references are still null.
    /// </summary>
    private bool isInit=true;
    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        _adminId = MenuScene.ADMINID;
        //获取选中时间文本引用
        _textSelectStartTime = transform.Find("FormBg/FormLayout/StartDate/DateText").GetComponent<Text>();
        _textSelectEndTime = transform.Find("FormBg/FormLayout/EndDate/DateText").GetComponent<Text>();
        //获取选中查询时间文本引用
        _textResultStartTime = transform.Find("FormBg/DataText/SearchResult").GetComponent<Text>();
        _textResultEndTime = transform.Find("FormBg/DataText/SearchResultTo").GetComponent<Text>();
        //获取用户课程数量充值次数文本引用
        _textUserDrillCount = transform.Find("FormBg/DataText/DrillTimes").GetComponent<Text>();
        _textUserTopUpCount = transform.Find("FormBg/DataText/RechargeTimes").GetComponent<Text>();
        //获取确认统计按钮引用
        sureStatBtn = transform.Find("FormBg/SureStatButton").GetComponent<Button>();
        //获取统计用户课程按钮引用
        _userDrillBtn = transform.Find("FormBg/InquireButton").GetComponent<Button>();
        //返回主菜单引用
        backBtn = transform.Find("backBtn").GetComponent<Button>();
        //为确认统计按钮绑定事件
        sureStatBtn.onClick.AddListener(OnSureStatBtn);
        //为统计用户课程次数和充值统计按钮绑定事件
        _userDrillBtn.onClick.AddListener(OnInquireBtnEvent);
        backBtn.onClick.AddListener(OnBackBtnClick);
        SetStartUserData();
        isInit = false;

    }
    private void OnEnable()
    {
        // Each later activation resets the form to today and clears the previous results.
        if (isInit==false)
        {
            SetStartUserData();
        }
    }
    /// <summary>
    /// 主菜单点击事件
    /// </summary>
    private void OnBackBtnClick()
    {//按钮音效
        AudioMag.Instance().PlayAudio(AudioTypeEnum.Btn, "MenuSelectionButtonSoundEffects");
        gameObject.SetActive(false);    
        // Finds the main page by name among this object's siblings, so a page with that exact name
        // must exist under the same parent.
        transform.parent.Find("HospitalInfoMainPage").gameObject.SetActive(true);
    }
    /// <summary>
    /// 设置初始数据
    /// </summary>
    private void SetStartUserData()
    {
        // Format "D" is the current culture's long date; both parsers below split on 年, 月 and 日,
        // so under a culture without those characters indexing the split parts throws.
        _textSelectStartTime.text = DateTime.Now.ToString("D");//获取当前时间（年月日）
        _textSelectEndTime.text = DateTime.Now.ToString("D");//获取当前时间（年月日）
        _textResultStartTime.text = string.Empty;
        _textResultEndTime.text = string.Empty;
        _textUserDrillCount.text = string.Empty;
        _textUserTopUpCount.text = string.Empty;
    }
    /// <summary>
    /// 统计课程次数充值按钮
    /// </summary>
    private void OnInquireBtnEvent()
    {
        AudioMag.Instance().PlayAudio(AudioTypeEnum.Btn, "MenuSelectionButtonSoundEffects");

        //统计
        SetUserInquireResultTime();
    }
    /// <summary>
    /// 确认统计按钮
    /// </summary>
    private void OnSureStatBtn()
    {
        AudioMag.Instance().PlayAudio(AudioTypeEnum.Btn, "MenuSelectionButtonSoundEffects");
        gameObject.SetActive(false);
        HospitalInfoBtnChooseObj.SetActive(false);
        HospitalInfoBtnText.color = Color.white;
        UserListPage.SetActive(true);
        HospitalInfoPage.SetActive(false);
        HospitalInfoMainPage.SetActive(true);
    }

    /// <summary>
    /// 设置用户查询时间
    /// </summary>
    private void SetUserInquireResultTime()
    {
        _textResultStartTime.text = _textSelectStartTime.text;
        _textResultEndTime.text = _textSelectEndTime.text;
        //给所有用户下载课程记录
        UnitySingleton<SQSeverDataManager>.Instance.OnGetHospitalArg(UnitySingleton<SQSeverDataManager>.Instance.UserID, (uint)StartTimeStrToInt(),(uint)EndTimeStrToInt());
        Debug.Log("ID号"+ UnitySingleton<SQSeverDataManager>.Instance.UserID.ToString()+ "开始的时间(时间戳)："+ (ulong)StartTimeStrToInt() + "结束的时间(时间戳)：" + (ulong)EndTimeStrToInt());
        UnitySingleton<HintTextController>.Instance.LoadingImageCont();
    }
    /// <summary>
    /// 获取特定用户课程数量和充值数量
    /// </summary>
    /// <param name="DrillCount">课程数量</param>
    /// <param name="TopUpCount">充值金额</param>
    public void GetUserDrillTopUpCount(string DrillCount,string TopUpCount)
    {
        _textUserDrillCount.text = DrillCount;
        _textUserTopUpCount.text = TopUpCount;
        Debug.Log(_textUserDrillCount.text+DrillCount+_textUserTopUpCount.text+TopUpCount);
    }
    /// <summary>
    /// 统计用户初始时间转int时间戳
    /// </summary>
    private long StartTimeStrToInt()
    {
        // Splitting on 年, then 月, then 日 yields year, month and day; a one-digit month such as 3
        // is padded to 03, which changes only the logged string, since int.Parse reads both forms
        // alike.
        string[] strArrayYear = _textSelectStartTime.text.Split('年');
        string[] strArrayMonth = strArrayYear[1].Split('月');
        string[] strArrayDay = strArrayMonth[1].Split('日');
        if (strArrayMonth[0].Length <= 1)
        {
            strArrayMonth[0] = "0" + strArrayMonth[0];
        }
        if (strArrayDay[0].Length <= 1)
        {
            strArrayDay[0] = "0" + strArrayDay[0];
        }
        string StartTime = strArrayYear[0] + "-" + strArrayMonth[0] + "-" + strArrayDay[0];
        Debug.Log("开始的充值时间：" + StartTime);
        // The DateTime has unspecified Kind, so ToUniversalTime treats it as local midnight and
        // shifts it by the machine's offset before the epoch is subtracted; at UTC+8 the result is
        // 28800 seconds less than for UTC midnight.
        TimeSpan _tick = new DateTime(int.Parse(strArrayYear[0]), int.Parse(strArrayMonth[0]), int.Parse(strArrayDay[0]), 0, 0, 0).ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0);
        return (Convert.ToInt64(_tick.TotalSeconds));
    }
    /// <summary>
    /// 统计用户结束时间转int
    /// </summary>
    private long EndTimeStrToInt()
    {
        string[] strArrayYear = _textSelectEndTime.text.Split('年');
        string[] strArrayMonth = strArrayYear[1].Split('月');
        string[] strArrayDay = strArrayMonth[1].Split('日');
        if (strArrayMonth[0].Length <= 1)
        {
            strArrayMonth[0] = "0" + strArrayMonth[0];
        }
        if (strArrayDay[0].Length <= 1)
        {
            strArrayDay[0] = "0" + strArrayDay[0];
        }
        string EndTime = strArrayYear[0] + "-" + strArrayMonth[0] + "-" + strArrayDay[0];
        Debug.Log("结束的充值时间：" + EndTime);
        // Uses 23:59:59 so the range covers the whole end day; choosing the same day for start and
        // end gives a span of 86399 seconds.
        TimeSpan _tick = new DateTime(int.Parse(strArrayYear[0]), int.Parse(strArrayMonth[0]), int.Parse(strArrayDay[0]), 23, 59, 59).ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0);
        return (Convert.ToInt64(_tick.TotalSeconds));
    }
    /// <summary>
    /// 用户课程充值时间转化为整型
    /// </summary>
    private int orderTimeToInt(string date)
    {
        // Expects a year/month/day date followed by a space; month and day are padded to two
        // digits and joined, so year Y, month 3, day 5 parse as Y0305, a yyyyMMdd integer that
        // sorts in date order.
        string[] strArray = date.Split(new char[] { ' ' });
        Debug.Log(strArray);
        string[] strUnit = strArray[0].Split(new char[] { '/' });//日期单元

        /*日期*/
        if (strUnit[1].Length <= 1)
        {
            strUnit[1] = "0" + strUnit[1];
        }
        if (strUnit[2].Length <= 1)
        {
            strUnit[2] = "0" + strUnit[2];
        }
 
        int eyars = int.Parse(strUnit[0] + strUnit[1] + strUnit[2]);
        return eyars;
    }
}
