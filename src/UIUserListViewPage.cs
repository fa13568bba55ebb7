/*
 * Drives a paged list of users. It asks SQSeverDataManager for one page of MAXPAGECOUNT users,
 * then fills the fixed row objects under Content from the static queryList and hides rows that
 * have no data. selPageIndex is the 1-based current page and is copied into
 * DrillSettingData.INSTANCE.SelPageIndex, so a later reload can reopen the same page; allPageNum
 * comes from a user count passed to GetAllPageNumber. The paging buttons switch between two
 * listener sets, OnLastBtn/OnNextBtn for the plain list and OnLastBtn_1/OnNextBtn_1 after a
 * search, and OnClearBtn and OnQueryBtn() swap them. Each row's buttons either store that row's
 * PlayerData in CURPLAYERDATA and switch to a sibling page, or start training through the server
 * manager.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class UIUserListViewPage : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake to the most recent instance, so other code can reach this page through the
    /// class without holding a reference.
    /// </summary>
    public static UIUserListViewPage INSTANCE;
    /// <summary>
    /// Starts true and is set false once Start has found the UI objects, wired the buttons and sent
    /// the first request.
    /// </summary>
    public bool isInit = true;
    /// <summary>
    /// 1-based number of the page shown; the handlers copy each change into
    /// DrillSettingData.INSTANCE.SelPageIndex.
    /// </summary>
    private int selPageIndex = 1;

    #region 数据
    /// <summary>
    /// Filled by OnStartDrillBtn from the chosen row; UserId is later sent by GetPlayerNum and by
    /// OnStartTrainStatus.
    /// </summary>
    public string UserName;
    public string UserId;

    /// <summary>
    /// Loops index playerObjs[i] for every i below this value, so Content must hold at least this
    /// many children. The server requests ask for pages of this size.
    /// </summary>
    public static int MAXPAGECOUNT = 6;
    public static int CURPAGECOUNT = 1;
    #endregion

    #region 页面对象
    //选项界面
    private GameObject gameListPage;
    //开始训练前的设置界面
    private GameObject setUserDrillPage;
    private GameObject addUserDrillCountPage;
    private GameObject userInfoPage;
    private GameObject userInfoEditPage;
    private GameObject recordPage;
    #endregion

    /// <summary>
    /// PlayerData of the row whose set-up, add-count, info or record button was pressed last; each
    /// of those handlers writes it just before switching to its page.
    /// </summary>
    public static PlayerData CURPLAYERDATA;
    /// <summary>
    /// Users behind the visible rows; element k is drawn into row slot k, so entries past
    /// MAXPAGECOUNT are not drawn.
    /// </summary>
    public static List<PlayerData> queryList;

    #region UI
    //训练用户对象
    private GameObject playerContent;
    /// <summary>
    /// Row objects in the order of Content's children, so slot i is child i; OnDropDownBtn and
    /// OnDropUpBtn reach index + 3, which needs at least six slots.
    /// </summary>
    private List<GameObject> playerObjs;

    //下拉详细按钮
    private Button closeDrop;

    //查询按钮
    private Button queryBtn;
    private Button queryBackBtn;
    private Button clearBtn;
    /// <summary>
    /// Its text is the filter sent with every list request, including plain paging and refresh.
    /// </summary>
    private InputField queryInput;

    //上一页下一页按钮
    private Button lastBtn;
    /// <summary>
    /// The CanClick child is both the visual cue and the flag: the paging handlers return early
    /// when it is inactive, whatever the Button's interactable state.
    /// </summary>
    private GameObject lastCanClickObj;

    private Button nextBtn;
    private GameObject nextCanClickObj;
    /// <summary>
    /// Shows current/total, e.g. 2/3; written by the paging handlers, Init and GetAllPageNumber.
    /// </summary>
    private Text pageCountText;

    //刷新
    private Button reFreshBtn;
    #endregion

    /// <summary>
    /// Total pages from the last GetAllPageNumber call, which never sets it below 1.
    /// </summary>
    public int allPageNum;
    private int curPageNum;
    private bool isEmpty;
    /// <summary>
    /// While isCanEdit is false, Update adds frame time to timer and turns isCanEdit back on after
    /// time seconds, 3 by default.
    /// </summary>
    private bool isCanEdit = true;
    private float timer;
    private float time = 3;

    private void Awake()
    {
        // Awake runs before any Start when the scene loads, so INSTANCE is set before other
        // scripts' Start methods run.
        INSTANCE = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Every handler uses the fields filled here, so this must run before any button can be
        // pressed.
        GetObjsAndComponent();
        isInit = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Counts only while editing is locked; e.g. with time 3 at 60 frames per second, about 180
        // frames pass before isCanEdit is true again and timer restarts at 0.
        if (!isCanEdit)
        {
            timer += Time.deltaTime;
            if (timer >= time)
            {
                timer = 0;
                isCanEdit = true;
            }
        }
    }

    /// <summary>
    /// 获取对象组件
    /// </summary>
    private void GetObjsAndComponent()
    {
        // transform.Find returns null for a missing path, so a renamed child makes the .gameObject
        // or GetComponent call on that line throw.
        playerContent = transform.Find("Content").gameObject;
        playerObjs = new List<GameObject>();
        // Every direct child of Content becomes a row, in hierarchy order.
        foreach (Transform item in playerContent.transform)
        {
            playerObjs.Add(item.gameObject);
        }

        // These pages are siblings of this object under the same parent, found by name.
        gameListPage = transform.parent.Find("GamePage").gameObject;
        setUserDrillPage = transform.parent.Find("SetUserDrill").gameObject;
        addUserDrillCountPage = transform.parent.Find("AddUserDrillTimes").gameObject;
        userInfoPage = transform.parent.Find("UserInfoSearch").gameObject;
        userInfoEditPage = transform.parent.Find("CompileUserInfo").gameObject;
        recordPage = transform.parent.Find("RecordPage").gameObject;

        queryBtn = transform.Find("TopPanel/QueryBtn").GetComponent<Button>();
        queryBackBtn = transform.Find("TopPanel/searchBackBtn").GetComponent<Button>();
        clearBtn = transform.Find("TopPanel/ClearBtn").GetComponent<Button>();
        reFreshBtn = transform.Find("reFreshBtn").GetComponent<Button>();

        queryInput = transform.Find("TopPanel/QueryInput").GetComponent<InputField>();

        lastBtn = transform.Find("LastPageBtn").GetComponent<Button>();
        lastCanClickObj = lastBtn.transform.Find("CanClick").gameObject;
        nextBtn = transform.Find("NextPageBtn").GetComponent<Button>();
        nextCanClickObj = nextBtn.transform.Find("CanClick").gameObject;
        pageCountText = transform.Find("PageCount").GetComponent<Text>();
        // Listeners are added only after every field above is set, because SetUIEvent also sends
        // the first data request.
        SetUIEvent();
    }

    /// <summary>
    /// 按钮注册事件
    /// </summary>
    private void SetUIEvent()
    {
        // Search always requests page 1 with MAXPAGECOUNT users per page.
        queryBtn.onClick.AddListener(() => { OnQueryBtn(1, (uint)MAXPAGECOUNT); });
        // The clear button runs a full refresh: OnReFreshBtn empties the input, goes back to page
        // 1 and requests it.
        queryBackBtn.onClick.AddListener(OnQueryBackBtn);
        clearBtn.onClick.AddListener(OnReFreshBtn);
        lastBtn.onClick.AddListener(OnLastBtn);
        nextBtn.onClick.AddListener(OnNextBtn);
        reFreshBtn.onClick.AddListener(OnReFreshBtn);
        // Leaving the input field also runs a search with the same arguments as the query button.
        queryInput.onEndEdit.AddListener((string a) => { OnQueryBtn(1, (uint)MAXPAGECOUNT); });
        // Uses the page index already kept in DrillSettingData rather than page 1, with the
        // current input text as the filter.
        GetAllUserData(DrillSettingData.INSTANCE.SelPageIndex, queryInput.text);
        // Assigned after the request; GetAllUserData has already read the page from
        // DrillSettingData directly.
        selPageIndex = DrillSettingData.INSTANCE.SelPageIndex;
    }

    /// <summary>
    /// 刷新页面
    /// </summary>
    public void OnReFreshBtn()
    {
        // OnClearBtn empties queryInput, so the request below asks for page 1 with no filter; Init
        // redraws the rows from the existing queryList before that request is sent.
        OnClearBtn();
        GetAllUserData(1, queryInput.text);
        HintTextController.Instance.LoadingImageCont();
    }

    /// <summary>
    /// 从EditPlayer界面返回的初始处理
    /// </summary>
    public void OnGetUserDataBackBtn()
    {
        // Unlike OnReFreshBtn, this reloads the saved page number and keeps any text still in
        // queryInput as the filter.
        GetAllUserData(DrillSettingData.INSTANCE.SelPageIndex, queryInput.text);
        HintTextController.Instance.LoadingImageCont();
        selPageIndex = DrillSettingData.INSTANCE.SelPageIndex;
    }

    #region 查询相关
    /// <summary>
    /// 点击查询触发的事件
    /// </summary>
    public void OnQueryBtn(uint curpagenum, uint pagecontainnum)
    {
        AudioMag.Instance().PlayAudio(AudioTypeEnum.Btn, "MenuSelectionButtonSoundEffects");
        // Blank or whitespace-only input is cleared and nothing is requested; the click sound has
        // already played.
        if (queryInput.text.Trim() == "")
        {
            queryInput.text = string.Empty;
            return;
        }

        // Switches the top bar to search mode: the back button replaces the refresh button until
        // OnClearBtn or OnQueryBackBtn swaps them back.
        queryBackBtn.gameObject.SetActive(true);
        reFreshBtn.gameObject.SetActive(false);
        // Requests the given page with the input text as the filter; the button and end-edit
        // listeners both pass page 1 and MAXPAGECOUNT.
        SQSeverDataManager.Instance.OnGetUserList(SQSeverDataManager.Instance.UserID,
            queryInput.text, curpagenum, pagecontainnum);
        // Every search that gets past the blank check sets the page to 1, whatever curpagenum was
        // passed.
        selPageIndex = 1;
        DrillSettingData.INSTANCE.SelPageIndex = selPageIndex;
    }

    /// <summary>
    /// 查询返回时进行的初始处理
    /// </summary>
    public void OnQueryBtn()
    {
        // Result handler, run through GetAllUserData(bool): it first collapses every row and shows
        // all slots, then hides the ones queryList cannot fill.
        PlayerDataObjActive();

        for (int i = 0; i < playerObjs.Count; i++)
        {
            playerObjs[i].SetActive(true);
        }

        // From here on the paging buttons call the _1 handlers; OnClearBtn restores OnLastBtn and
        // OnNextBtn.
        lastBtn.onClick.RemoveAllListeners();
        nextBtn.onClick.RemoveAllListeners();
        lastBtn.onClick.AddListener(OnLastBtn_1);
        nextBtn.onClick.AddListener(OnNextBtn_1);

        for (int i = 0; i < queryList.Count; i++)
        {
            if (!string.IsNullOrEmpty(queryList[i].username))
            {
                if (queryList[i].username.Contains(queryInput.text)
                && !queryList.Contains(queryList[i]))
                {
                    queryList.Add(queryList[i]);
                }
            }
            if (!string.IsNullOrEmpty(queryList[i].telPhone))
            {
                if (queryList[i].telPhone.Contains(queryInput.text) 
                && !queryList.Contains(queryList[i]))
                {
                    queryList.Add(queryList[i]);
                }
            }
        }
        for (int i = 0; i < MAXPAGECOUNT; i++)
        {
            playerObjs[i].SetActive(true);
        }

        // Rows are drawn from index 0, so slot i shows queryList[i]; e.g. 4 users fill slots 0 to
        // 3 and hide slots 4 and 5, while 9 users fill all six and the last 3 are not drawn.
        if (queryList.Count > 0)
        {
            int orginIndex = 0;

            int length = 0;
            if (queryList.Count >= MAXPAGECOUNT)
            {
                length = MAXPAGECOUNT;

                for (int i = 0; i < length; i++)
                {
                    SetUserItemData setUserItemData = playerObjs[i].GetComponent<SetUserItemData>();
                    PlayerData userData = queryList[orginIndex + i];
                    // A for loop has one variable i shared by all iterations, so each lambda
                    // captures its own copies in temindex and userData; capturing i would give
                    // every row the final value.
                    int temindex = i;
                    setUserItemData.ShowUserInfo(queryList[orginIndex + i].username,
                        queryList[orginIndex + i].telPhone,
                        () => { OnStartDrillBtn(userData); },
                        () => { OnSetDrillDataBtn(userData); },
                        () => { OnAddDrillBtn(userData); },
                        () => { OnInfoViewBtn(userData); },
                        () => { OnRecordViewBtn(userData); },
                        () => { OnDropDownBtn(temindex); },
                        () => { OnDropUpBtn(temindex); }, queryList[i].objectId);
                }
            }
            else
            {
                length = queryList.Count;
                for (int i = 0; i < length; i++)
                {
                    SetUserItemData setUserItemData = playerObjs[i].GetComponent<SetUserItemData>();
                    PlayerData userData = queryList[orginIndex + i];
                    int temindex = i;
                    setUserItemData.ShowUserInfo(queryList[orginIndex + i].username,
                        queryList[orginIndex + i].telPhone,
                        () => { OnStartDrillBtn(userData); },
                        () => { OnSetDrillDataBtn(userData); },
                        () => { OnAddDrillBtn(userData); },
                        () => { OnInfoViewBtn(userData); },
                        () => { OnRecordViewBtn(userData); },
                        () => { OnDropDownBtn(temindex); },
                        () => { OnDropUpBtn(temindex); }, queryList[i].objectId);
                }
                for (int i = length; i < MAXPAGECOUNT; i++) //清空多余数据列表
                {
                    playerObjs[i].SetActive(false);
                }
            }

        }
        else
        {
            // With no users, every row in playerObjs is hidden, not only the first MAXPAGECOUNT.
            foreach (var item in playerObjs)
            {
                item.SetActive(false);
            }
        }

        // These checks only switch arrows off; an arrow left on or off by an earlier state stays
        // that way unless the checks apply.
        if(allPageNum <= 1)
        {
            lastBtn.interactable = false;
            lastCanClickObj.gameObject.SetActive(false);
        }
        // e.g. page 3 of 3 disables next, while page 2 of 3 leaves next as it was.
        if(selPageIndex == allPageNum)
        {
            nextBtn.interactable = false;
            nextCanClickObj.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 查询界面返回
    /// </summary>
    public void OnQueryBackBtn()
    {
        AudioMag.Instance().PlayAudio(AudioTypeEnum.Btn, "MenuSelectionButtonSoundEffects");
        // OnClearBtn sets selPageIndex to 1 and empties the input, so the call below requests page
        // 1 of the unfiltered list.
        OnClearBtn();
        GetAllUserData(selPageIndex, queryInput.text);
        HintTextController.Instance.LoadingImageCont();
        queryBackBtn.gameObject.SetActive(false);
        reFreshBtn.gameObject.SetActive(true);
    }

    /// <summary>
    /// 点击清除所要查询的内容
    /// </summary>
    public void OnClearBtn()
    {
        // Leaves search mode locally: collapses rows, restores the refresh button and the plain
        // paging handlers, resets the page to 1, empties the input and redraws from the current
        // queryList without any server request.
        AudioMag.Instance().PlayAudio(AudioTypeEnum.Btn, "MenuSelectionButtonSoundEffects");

        PlayerDataObjActive();

        queryBackBtn.gameObject.SetActive(false);
        reFreshBtn.gameObject.SetActive(true);

        // RemoveAllListeners removes the listeners added from script, so after the swap each
        // button has one script handler.
        lastBtn.onClick.RemoveAllListeners();
        nextBtn.onClick.RemoveAllListeners();
        lastBtn.onClick.AddListener(OnLastBtn);
        nextBtn.onClick.AddListener(OnNextBtn);

        selPageIndex = 1;
        DrillSettingData.INSTANCE.SelPageIndex = selPageIndex;
        queryInput.text = "";

        // Init runs after the page and input are reset, since it reads selPageIndex to find the
        // first row.
        Init();
    }

    /// <summary>
    /// 查询上一页
    /// </summary>
    public void OnLastBtn()
    {
        // The CanClick child, not the Button's interactable flag, decides whether the click
        // counts.
        if (!lastCanClickObj.activeSelf)
        {
            return;
        }
        AudioMag.Instance().PlayAudio(AudioTypeEnum.Btn, "MenuSelectionButtonSoundEffects");

        PlayerDataObjActive();

        // Steps back one page and saves it; e.g. from page 2 of 3 this gives 1, which disables the
        // last arrow and enables next.
        selPageIndex--;
        DrillSettingData.INSTANCE.SelPageIndex = selPageIndex;
        Debug.Log("当前页数为：" + selPageIndex);
        // Page 0 or a page past allPageNum makes OnReFreshBtn reset to page 1 and request it; the
        // rest of the method then runs with selPageIndex already 1.
        if (selPageIndex <= 0 || selPageIndex > allPageNum)
        {
            OnReFreshBtn();
        }

        pageCountText.text = selPageIndex + "/" + allPageNum;
        if (selPageIndex == 1)
        {
            lastBtn.interactable = false;
            lastCanClickObj.gameObject.SetActive(false);
        }
        else
        {
            lastBtn.interactable = true;
            lastCanClickObj.gameObject.SetActive(true);
        }

        // After moving back there is always a later page, so next is re-enabled.
        nextBtn.interactable = true;
        nextCanClickObj.gameObject.SetActive(true);

        HintTextController.Instance.LoadingImageCont();

        // Rows are not redrawn here; OnQueryBtn() draws them once GetAllUserData(bool) is called
        // with the result.
        GetAllUserData(selPageIndex, queryInput.text);
    }

    /// <summary>
    /// 查询下一页
    /// </summary>
    public void OnNextBtn()
    {
        // Same guard as OnLastBtn, on the next arrow's CanClick child.
        if (!nextCanClickObj.activeSelf)
        {
            return;
        }
        AudioMag.Instance().PlayAudio(AudioTypeEnum.Btn, "MenuSelectionButtonSoundEffects");

        PlayerDataObjActive();

        // e.g. from page 2 of 3 this gives 3, equal to allPageNum, so next is disabled below and
        // last enabled.
        selPageIndex++;
        DrillSettingData.INSTANCE.SelPageIndex = selPageIndex;
        Debug.Log("当前页数为：" + selPageIndex);
        if (selPageIndex <= 0 || selPageIndex > allPageNum)
        {
            OnReFreshBtn();
        }

        pageCountText.text = selPageIndex + "/" + allPageNum;
        if (selPageIndex == allPageNum)
        {
            nextBtn.interactable = false;
            nextCanClickObj.gameObject.SetActive(false);
        }
        else
        {
            nextBtn.interactable = true;
            nextCanClickObj.gameObject.SetActive(true);
        }

        // Moving forward always leaves an earlier page, so last is re-enabled.
        lastBtn.interactable = true;
        lastCanClickObj.gameObject.SetActive(true);

        HintTextController.Instance.LoadingImageCont();
        GetAllUserData(selPageIndex, queryInput.text);
    }

    /// <summary>
    /// Installed by OnQueryBtn() while search results are shown; its steps match OnLastBtn,
    /// including the range check that falls back to OnReFreshBtn.
    /// </summary>
    public void OnLastBtn_1()
    {
        if (!lastCanClickObj.activeSelf)
        {
            return;
        }
        AudioMag.Instance().PlayAudio(AudioTypeEnum.Btn, "MenuSelectionButtonSoundEffects");

        PlayerDataObjActive();

        selPageIndex--;
        DrillSettingData.INSTANCE.SelPageIndex = selPageIndex;
        Debug.Log("当前页数为：" + selPageIndex);
        if (selPageIndex <= 0 || selPageIndex > allPageNum)
        {
            OnReFreshBtn();
        }

        pageCountText.text = selPageIndex + "/" + allPageNum;
        if (selPageIndex == 1)
        {
            lastBtn.interactable = false;
            lastCanClickObj.gameObject.SetActive(false);
        }
        else
        {
            lastBtn.interactable = true;
            lastCanClickObj.gameObject.SetActive(true);
        }

        nextBtn.interactable = true;
        nextCanClickObj.gameObject.SetActive(true);

        HintTextController.Instance.LoadingImageCont();

        GetAllUserData(selPageIndex, queryInput.text);
    }

    /// <summary>
    /// Search-mode counterpart of OnNextBtn, installed by OnQueryBtn(); it sends the request before
    /// showing the loading indicator.
    /// </summary>
    public void OnNextBtn_1()
    {
        if (!nextCanClickObj.activeSelf)
        {
            return;
        }
        AudioMag.Instance().PlayAudio(AudioTypeEnum.Btn, "MenuSelectionButtonSoundEffects");

        PlayerDataObjActive();

        Debug.Log("当前页数为：" + selPageIndex);
        selPageIndex++;
        DrillSettingData.INSTANCE.SelPageIndex = selPageIndex;
        Debug.Log("当前页数为：" + selPageIndex);
        if (selPageIndex <= 0 || selPageIndex > allPageNum)//当前页超过允许页数范围，让当页等于第一页
        {
            OnReFreshBtn();
        }

        pageCountText.text = selPageIndex + "/" + allPageNum;
        if (selPageIndex == allPageNum)
        {
            nextBtn.interactable = false;
            nextCanClickObj.gameObject.SetActive(false);
        }
        else
        {
            nextBtn.interactable = true;
            nextCanClickObj.gameObject.SetActive(true);
        }

        lastBtn.interactable = true;
        lastCanClickObj.gameObject.SetActive(true);

        GetAllUserData(selPageIndex, queryInput.text);
        HintTextController.Instance.LoadingImageCont();
    }
    #endregion

    /// <summary>
    /// 初始化数据
    /// </summary>
    private void Init()
    {
        // Redraws page 1 without a request: all slots are first shown, then filled or hidden from
        // queryList.
        for (int i = 0; i < MAXPAGECOUNT; i++)
        {
            playerObjs[i].SetActive(true);
        }

        selPageIndex = 1;
        DrillSettingData.INSTANCE.SelPageIndex = selPageIndex;
        pageCountText.text = selPageIndex + "/" + allPageNum;

        if (queryList.Count > 0)
        {
            // selPageIndex was just set to 1, so this is (1 - 1) * 6 = 0 and the rows start at
            // queryList[0].
            int orginIndex = (selPageIndex - 1) * MAXPAGECOUNT;

            int length = 0;
            if (queryList.Count >= MAXPAGECOUNT)
            {
                length = MAXPAGECOUNT;

                for (int i = 0; i < length; i++)
                {
                    SetUserItemData setUserItemData = playerObjs[i].GetComponent<SetUserItemData>();
                    PlayerData userData = queryList[orginIndex + i];
                    int temindex = i;
                    setUserItemData.ShowUserInfo(queryList[orginIndex + i].username,
                        queryList[orginIndex + i].telPhone,
                        () => { OnStartDrillBtn(userData); },
                        () => { OnSetDrillDataBtn(userData); },
                        () => { OnAddDrillBtn(userData); },
                        () => { OnInfoViewBtn(userData); },
                        () => { OnRecordViewBtn(userData); },
                        () => { OnDropDownBtn(temindex); },
                        () => { OnDropUpBtn(temindex); }, queryList[orginIndex + i].objectId);
                }
            }
            else
            {
                length = queryList.Count;
                for (int i = 0; i < length; i++)
                {
                    SetUserItemData setUserItemData = playerObjs[i].GetComponent<SetUserItemData>();
                    PlayerData userData = queryList[orginIndex + i];
                    int temindex = i;
                    setUserItemData.ShowUserInfo(queryList[orginIndex + i].username,
                        queryList[orginIndex + i].telPhone,
                        () => { OnStartDrillBtn(userData); },
                        () => { OnSetDrillDataBtn(userData); },
                        () => { OnAddDrillBtn(userData); },
                        () => { OnInfoViewBtn(userData); },
                        () => { OnRecordViewBtn(userData); },
                        () => { OnDropDownBtn(temindex); },
                        () => { OnDropUpBtn(temindex); }, queryList[orginIndex + i].objectId);
                }
                for (int i = length; i < MAXPAGECOUNT; i++) //清空多余数据列表
                {
                    playerObjs[i].SetActive(false);
                }
            }

        }
        else
        {
            foreach (var item in playerObjs)
            {
                item.SetActive(false);
            }
        }

        // Both arrows are turned on first, then the checks below switch off what does not apply;
        // e.g. allPageNum 3 leaves next on and last off, while allPageNum 1 turns both off.
        lastBtn.interactable = true;
        lastCanClickObj.gameObject.SetActive(true);
        nextBtn.interactable = true;
        nextCanClickObj.gameObject.SetActive(true);
        if (allPageNum <= 1 || selPageIndex <= 1)
        {
            lastBtn.interactable = false;
            lastCanClickObj.gameObject.SetActive(false);
        }

        if(selPageIndex == allPageNum)
        {
            nextBtn.interactable = false;
            nextCanClickObj.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 点击开始训练触发的事件
    /// </summary>
    /// <param name="userData"></param>
    public void OnStartDrillBtn(PlayerData userData)
    {
        // A null user does nothing: no fields are set and no request is sent.
        if (userData == null)
        {
            return;
        }
        // Name and id are kept on this page; the id also goes to
        // DrillSettingData.INSTANCE.PlayerID.
        this.UserName = userData.username;
        this.UserId = userData.objectId;
        DrillSettingData.INSTANCE.PlayerID = userData.objectId;

        //开始进行训练状态同步
        SQSeverDataManager.Instance.getUserCheckListHistory = GetUserCheckListHistory.Number;
        // getUserCheckListHistory is set to Number first, so that field already holds that value
        // when OnStartTrainStatus runs.
        SQSeverDataManager.Instance.OnStartTrainStatus(UserId);
        HintTextController.Instance.LoadingImageCont();
    }

    /// <summary>
    /// 获得选择的用户
    /// </summary>
    public void GetPlayerNum()
    {
        // Expects UserId from an earlier OnStartDrillBtn; sends it to the server manager, then
        // hides this page and shows the game list.
        AudioMag.Instance().PlayAudio(AudioTypeEnum.Btn, "MenuSelectionButtonSoundEffects");
        SQSeverDataManager.Instance.OnUserRarg(UserId);

        gameObject.SetActive(false);
        gameListPage.SetActive(true);
    }

    /// <summary>
    /// 开始训练--写本地文件
    /// </summary>
    public void OnstartDrillBtn()
    {
        string path = Directory.GetCurrentDirectory() + "/Game/User.txt";
        // CreateDirectory does nothing when the folder already exists, so both branches below can
        // write into it.
        Directory.CreateDirectory(Directory.GetCurrentDirectory() + "/Game");//如果文件夹不存在则创建新目录
        Debug.Log(DrillSettingData.INSTANCE.FlickerFrequency.ToString() + "//" + DrillSettingData.INSTANCE.SpatialFrequency.ToString() + "//");
        // Both branches write the same text: a missing file is created through StreamWriter, and
        // an existing one is replaced whole by File.WriteAllText.
        if (!File.Exists(path))
        {
            Debug.Log("没有读取到文件");
            // 创建一个StreamWriter对象
            StreamWriter sw = new StreamWriter(path);
            Debug.Log(sw + "-*-*-*-*-*-*-*-*-++++++000000");
            sw.Write(DrillSettingData.INSTANCE.FlickerFrequency.ToString() + "/"
                + DrillSettingData.INSTANCE.SpatialFrequency.ToString() + "/");
            sw.Close();
            sw.Dispose();
            return;
        }
        File.WriteAllText(path, DrillSettingData.INSTANCE.FlickerFrequency.ToString() + "/"
                + DrillSettingData.INSTANCE.SpatialFrequency.ToString() + "/");
    }

    /// <summary>
    /// 语音输入开始训练
    /// </summary>
    /// <param name="index"></param>
    public void OnVoiceStartDrill(int index)
    {
        // index is a row slot; an index at or past playerObjs.Count throws on this line, and
        // hidden rows are ignored by the check below.
        if (playerObjs[index] == null)
        {
            return;
        }
        if (!playerObjs[index].activeSelf)
        {
            return;
        }
        // queryList holds only the page shown (the server pages the list), so the slot index is
        // the list position on every page, as in OnQueryBtn.
        int orginIndex = 0;
        PlayerData userData = queryList[orginIndex + index];
        OnStartDrillBtn(userData);
    }

    /// <summary>
    /// 跳转至配置界面--用户训练配置页面
    /// </summary>
    public void OnSetDrillDataBtn(PlayerData userData)
    {
        // Each navigation handler plays the click sound, stores the row's user in CURPLAYERDATA,
        // then hides this page and shows its target page.
        AudioMag.Instance().PlayAudio(AudioTypeEnum.Btn, "MenuSelectionButtonSoundEffects");
        CURPLAYERDATA = userData;
        gameObject.SetActive(false);
        setUserDrillPage.SetActive(true);
    }

    /// <summary>
    /// 跳转至详细信息--查看更多
    /// </summary>
    /// <param name="userData"></param>
    public void OnInfoViewBtn(PlayerData userData)
    {
        AudioMag.Instance().PlayAudio(AudioTypeEnum.Btn, "MenuSelectionButtonSoundEffects");
        // userData must not be null here, because its fields are read for the log lines before
        // anything else.
        Debug.Log("*+*+*+*+*+" + userData.objectId);
        Debug.Log("*+*+*+*+剩余次数*+" + userData.residueCount);
        CURPLAYERDATA = userData;
        gameObject.SetActive(false);
        userInfoPage.SetActive(true);
    }

    /// <summary>
    /// 跳转至追加次数--添加训练次数
    /// </summary>
    /// <param name="userData"></param>
    public void OnAddDrillBtn(PlayerData userData)
    {
        AudioMag.Instance().PlayAudio(AudioTypeEnum.Btn, "MenuSelectionButtonSoundEffects");
        CURPLAYERDATA = userData;
        gameObject.SetActive(false);
        addUserDrillCountPage.SetActive(true);
    }

    /// <summary>
    /// 跳转至查看训练记录界面
    /// </summary>
    /// <param name="userData"></param>
    public void OnRecordViewBtn(PlayerData userData)
    {
        AudioMag.Instance().PlayAudio(AudioTypeEnum.Btn, "MenuSelectionButtonSoundEffects");
        CURPLAYERDATA = userData;
        gameObject.SetActive(false);
        recordPage.SetActive(true);
    }

    /// <summary>
    /// 下拉详情
    /// </summary>
    public void OnDropDownBtn(int index)
    {
        // All rows are collapsed first, so at most this row is expanded after the call.
        AudioMag.Instance().PlayAudio(AudioTypeEnum.Btn, "MenuSelectionButtonSoundEffects");

        PlayerDataObjActive();

        SetUserItemData setUserItemData = playerObjs[index].GetComponent<SetUserItemData>();
        var foldObj = setUserItemData.FoldObj;
        var unfoldObj = setUserItemData.UnfoldObj;
        #region 关闭或打开
        // Slots are paired three apart (0 with 3, 1 with 4, 2 with 5); opening a row hides every
        // child of its active partner except the one named Unfold, which PlayerDataObjActive has
        // just switched off.
        if (index == 0)
        {
            foldObj.SetActive(false);
            unfoldObj.SetActive(true);

            if (playerObjs[index + 3].activeSelf)
            {
                for (int i = 0; i < playerObjs[index + 3].transform.childCount; i++)
                {
                    if (playerObjs[index + 3].transform.GetChild(i).name != "Unfold")
                    {
                        playerObjs[index + 3].transform.GetChild(i).gameObject.SetActive(false);
                    }
                }
            }
        }
        if (index == 1)
        {
            foldObj.SetActive(false);
            unfoldObj.SetActive(true);

            if (playerObjs[index + 3].activeSelf)
            {
                for (int i = 0; i < playerObjs[index + 3].transform.childCount; i++)
                {
                    if (playerObjs[index + 3].transform.GetChild(i).name != "Unfold")
                    {
                        playerObjs[index + 3].transform.GetChild(i).gameObject.SetActive(false);
                    }
                }
            }
        }
        if (index == 2)
        {
            foldObj.SetActive(false);
            unfoldObj.SetActive(true);

            if (playerObjs[index + 3].activeSelf)
            {
                for (int i = 0; i < playerObjs[index + 3].transform.childCount; i++)
                {
                    if (playerObjs[index + 3].transform.GetChild(i).name != "Unfold")
                    {
                        playerObjs[index + 3].transform.GetChild(i).gameObject.SetActive(false);
                    }
                }
            }
        }
        // For slots 3 to 5 the partner is index - 3; e.g. opening slot 4 hides slot 1's children.
        if (index == 3)
        {
            foldObj.SetActive(false);
            unfoldObj.SetActive(true);

            if (playerObjs[index - 3].activeSelf)
            {
                for (int i = 0; i < playerObjs[index - 3].transform.childCount; i++)
                {
                    if (playerObjs[index - 3].transform.GetChild(i).name != "Unfold")
                    {
                        playerObjs[index - 3].transform.GetChild(i).gameObject.SetActive(false);
                    }
                }
            }
        }
        if (index == 4)
        {
            foldObj.SetActive(false);
            unfoldObj.SetActive(true);

            if (playerObjs[index - 3].activeSelf)
            {
                for (int i = 0; i < playerObjs[index - 3].transform.childCount; i++)
                {
                    if (playerObjs[index - 3].transform.GetChild(i).name != "Unfold")
                    {
                        playerObjs[index - 3].transform.GetChild(i).gameObject.SetActive(false);
                    }
                }
            }
        }
        if (index == 5)
        {
            foldObj.SetActive(false);
            unfoldObj.SetActive(true);

            if (playerObjs[index - 3].activeSelf)
            {
                for (int i = 0; i < playerObjs[index - 3].transform.childCount; i++)
                {
                    if (playerObjs[index - 3].transform.GetChild(i).name != "Unfold")
                    {
                        playerObjs[index - 3].transform.GetChild(i).gameObject.SetActive(false);
                    }
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// 收回详细面板
    /// </summary>
    /// <param name="index"></param>
    public void OnDropUpBtn(int index)
    {
        // Collapses every row, then shows this row's fold object and reshows its partner's
        // non-Unfold children; an index outside 0 to 5 matches no branch and gets only the general
        // collapse.
        AudioMag.Instance().PlayAudio(AudioTypeEnum.Btn, "MenuSelectionButtonSoundEffects");

        PlayerDataObjActive();

        SetUserItemData setUserItemData = playerObjs[index].GetComponent<SetUserItemData>();
        var foldObj = setUserItemData.FoldObj;
        var unfoldObj = setUserItemData.UnfoldObj;
        #region 关闭或打开
        // Same pairing as OnDropDownBtn, with each step reversed.
        if (index == 0)
        {
            foldObj.SetActive(true);
            unfoldObj.SetActive(false);

            if (playerObjs[index + 3].activeSelf)
            {
                for (int i = 0; i < playerObjs[index + 3].transform.childCount; i++)
                {
                    if (playerObjs[index + 3].transform.GetChild(i).name != "Unfold")
                    {
                        playerObjs[index + 3].transform.GetChild(i).gameObject.SetActive(true);
                    }
                }
            }
        }
        if (index == 1)
        {
            foldObj.SetActive(true);
            unfoldObj.SetActive(false);

            if (playerObjs[index + 3].activeSelf)
            {
                for (int i = 0; i < playerObjs[index + 3].transform.childCount; i++)
                {
                    if (playerObjs[index + 3].transform.GetChild(i).name != "Unfold")
                    {
                        playerObjs[index + 3].transform.GetChild(i).gameObject.SetActive(true);
                    }
                }
            }
        }
        if (index == 2)
        {
            foldObj.SetActive(true);
            unfoldObj.SetActive(false);

            if (playerObjs[index + 3].activeSelf)
            {
                for (int i = 0; i < playerObjs[index + 3].transform.childCount; i++)
                {
                    if (playerObjs[index + 3].transform.GetChild(i).name != "Unfold")
                    {
                        playerObjs[index + 3].transform.GetChild(i).gameObject.SetActive(true);
                    }
                }
            }
        }
        if (index == 3)
        {
            foldObj.SetActive(true);
            unfoldObj.SetActive(false);

            if (playerObjs[index - 3].activeSelf)
            {
                for (int i = 0; i < playerObjs[index - 3].transform.childCount; i++)
                {
                    if (playerObjs[index - 3].transform.GetChild(i).name != "Unfold")
                    {
                        playerObjs[index - 3].transform.GetChild(i).gameObject.SetActive(true);
                    }
                }
            }
        }
        if (index == 4)
        {
            foldObj.SetActive(true);
            unfoldObj.SetActive(false);

            if (playerObjs[index - 3].activeSelf)
            {
                for (int i = 0; i < playerObjs[index - 3].transform.childCount; i++)
                {
                    if (playerObjs[index - 3].transform.GetChild(i).name != "Unfold")
                    {
                        playerObjs[index - 3].transform.GetChild(i).gameObject.SetActive(true);
                    }
                }
            }
        }
        if (index == 5)
        {
            foldObj.SetActive(true);
            unfoldObj.SetActive(false);

            if (playerObjs[index - 3].activeSelf)
            {
                for (int i = 0; i < playerObjs[index - 3].transform.childCount; i++)
                {
                    if (playerObjs[index - 3].transform.GetChild(i).name != "Unfold")
                    {
                        playerObjs[index - 3].transform.GetChild(i).gameObject.SetActive(true);
                    }
                }
            }
        }
        #endregion
    }

    #region 数据相关
    /// <summary>
    /// 获取存储所有用户
    /// </summary>
    private void GetAllUserData(int curpagenum, string fuzzyquery)
    {
        // Rows are collapsed before the request; the page number and MAXPAGECOUNT are passed as
        // unsigned values.
        PlayerDataObjActive();
        SQSeverDataManager.Instance.OnGetUserList(SQSeverDataManager.Instance.UserID, 
            fuzzyquery, (uint)curpagenum, (uint)MAXPAGECOUNT);
    }

    public void GetAllUserData(bool end)
    {
        // The bool argument is not read; each call redraws through OnQueryBtn().
        OnQueryBtn();
    }

    /// <summary>
    /// 关闭详细界面,方便数据调整
    /// </summary>
    public void PlayerDataObjActive()
    {
        // Resets each row to its folded look: every child named Unfold is hidden and every other
        // child shown; the row objects' own active state is not changed.
        for (int i = 0; i < playerObjs.Count; i++)
        {
            for (int j = 0; j < playerObjs[i].transform.childCount; j++)
            {
                if (playerObjs[i].transform.GetChild(j).name != "Unfold")
                {
                    playerObjs[i].transform.GetChild(j).gameObject.SetActive(true);
                }
                else
                {
                    playerObjs[i].transform.GetChild(j).gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// 获取系统总页数
    /// </summary>
    public void GetAllPageNumber(int usernum)
    {
        // Pages = ceiling(usernum / MAXPAGECOUNT); e.g. 13 users give 3 pages, 12 give 2, and 0 or
        // a negative count gives 1.
        if (usernum > 0)
        {
            allPageNum = Mathf.CeilToInt(usernum * 1f / MAXPAGECOUNT);
            pageCountText.text = selPageIndex + "/" + allPageNum;
        }
        else
        {
            allPageNum = 1;
            pageCountText.text = selPageIndex + "/" + allPageNum;
        }

        // Arrow state follows the current page, so on page 1 the last arrow is off.
        if (selPageIndex == 1)
        {
            lastBtn.interactable = false;
            lastCanClickObj.gameObject.SetActive(false);
        }
        else
        {
            lastBtn.interactable = true;
            lastCanClickObj.gameObject.SetActive(true);
        }

        // e.g. on page 3, a count that drops to 7 users makes allPageNum 2, so OnReFreshBtn goes
        // back to page 1 and requests it before the next arrow is set below.
        if (selPageIndex <= 0 || selPageIndex > allPageNum)//当前页超过允许页数范围，让当页等于第一页
        {
            OnReFreshBtn();
        }

        // Checked after the possible reset, so it uses the page actually shown; page 1 of 1 turns
        // next off.
        if (selPageIndex == allPageNum)
        {
            nextBtn.interactable = false;
            nextCanClickObj.gameObject.SetActive(false);
        }
        else
        {
            nextBtn.interactable = true;
            nextCanClickObj.gameObject.SetActive(true);
        }
    }

    #endregion

}
