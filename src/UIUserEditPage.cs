/*
 * Fills an edit form for one patient record from the record's semicolon-packed strings, and packs
 * the edited values back into the same layouts on save. Awake finds every control by its path, and
 * Start sizes the four line renderers, wires the buttons and requests the doctor list.
 * OnSetDocotersDrop, given a doctor list, rebuilds the doctor dropdown and calls SetUIInit, which
 * copies UIUserViewPage.LPQD into the controls and draws the eye outlines and contrast curves.
 * UpdateUser checks the required fields, turns the labelled deviation texts back into signed
 * pairs, sends everything to SQSeverDataManager.OnUpdateUserAtHospital and copies the form onto
 * UIUserViewPage.curPlayer. The outline points and curve values are only drawn, never edited, so a
 * save carries their stored fields over unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using CultureInfo = System.Globalization.CultureInfo;
using SpringGUI;

/// <summary>
/// One page component: it reads its controls from fixed child paths, and its four line renderers
/// and red dot lists are assigned from outside.
/// </summary>
public class UIUserEditPage : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the page that awoke last replaces any earlier one.
    /// </summary>
    public static UIUserEditPage instance;
    PlayerData curPlayer;
    public List<string> DoctorId = new List<string>();
    /// <summary>
    /// Sibling pages found under the same parent; OnCancelBtnClick shows userInfoViewPage again
    /// when it hides this page.
    /// </summary>
    GameObject userInfoViewPage, userListViewPage;
    /// <summary>
    /// nameIput must be non-empty for UpdateUser to send anything; sj and jy show and save only
    /// field 0 of colourvision and suggest.
    /// </summary>
    InputField nameIput, phoneInput, addressInput,sj,jy;
    //水平分离度
    InputField sjlk, sjlksbdx,
        kjfx, kjfxsbdx,
        sjjx, sjjxsbdx;
    /// <summary>
    /// Values pass through the caption texts, not the selected indices. SetUIInit writes stored
    /// text into captionText and UpdateUser reads captionText back, so a caption that matches no
    /// option is still saved as shown.
    /// </summary>
    Dropdown genderDrop, docoterDrop,UCVARDrop,CVARDrop,UCVALDrop,CVALDrop;
    /// <summary>
    /// Loaded from dateOfBirth with Convert.ToDateTime and saved as DateTime formatted "yyyy-MM-dd
    /// hh:mm:ss".
    /// </summary>
    DatePicker datePicker;
    Calendar dateGUI;
    InputField visionStateInput;//视力状况
    InputField sphR, columnMirrorR, axialDirectionR;//右眼参数
    InputField sphL, columnMirrorL, axialDirectionL;//左眼参数
    /// <summary>
    /// Each checked toggle appends its digit to the fb string in UpdateUser: amblyopia 0, squint 1,
    /// excimer 2, lens implantation 3, RGP 4.
    /// </summary>
    Toggle amblyopiaToggle, squintToggle, excimerToggle,lensImplantationToggle, RGPToggle;
    /// <summary>
    /// intoForm saves first and then opens the print objects; deleteBtn only plays the button
    /// sound.
    /// </summary>
    Button saveBtn, deleteBtn, cancalBtn,intoForm;
    /// <summary>
    /// formCamera and formData are switched on together with formPage by openprintPage.
    /// </summary>
    public GameObject formCamera;
    public GameObject formData;
    /// <summary>
    /// Shows field 7 of the simultaneous string.
    /// </summary>
    InputField tss;
    /// <summary>
    /// Fields 1 and 2 of simultaneous, read with ChangeBool and written with BString.
    /// </summary>
    Toggle isLEyeYZ, isREyeYZ;
    /// <summary>
    /// Shown as text such as "BI 1.35/(2.17△)" or "R/L 1.35/(2.17△)", and stored as a signed
    /// "value;prism" pair in fields 3–4 and 5–6 of simultaneous.
    /// </summary>
    InputField sppc, czpc;
    /// <summary>
    /// Field 2 of eyepos; fields 0 and 1 hold the outline points, which the form does not edit.
    /// </summary>
    InputField yw;
    /// <summary>
    /// Fields 0 to 2 of eyeresult, each stored as "0" or "1".
    /// </summary>
    Toggle isgtxnx, isgtxwx, isywzc;
    /// <summary>
    /// Field 3 of eyeresult.
    /// </summary>
    InputField mabxxs;
    /// <summary>
    /// fk and _fk show fusion fields 0 and 1 with a trailing "°" that UpdateUser cuts off; rh is
    /// field 2.
    /// </summary>
    InputField rh, fk, _fk;
    /// <summary>
    /// lts shows stereopsis field 0 with a trailing “ mark; dbmgd shows contrastsensitivity field
    /// 0.
    /// </summary>
    InputField lts, dbmgd;
    /// <summary>
    /// The sibling "PrintPage", activated by openprintPage.
    /// </summary>
    GameObject formPage;
    /// <summary>
    /// True until Start finishes. Unity runs OnEnable before Start on the first activation, so this
    /// keeps that first OnEnable from requesting the doctor list a second time.
    /// </summary>
    private bool isInit = true;
    /// <summary>
    /// The lists are made here, before any SetUIInit can run, because SetUIInit clears and fills
    /// them and the renderers read them.
    /// </summary>
    private void Awake()
    {
        LeftEyePosition = new List<Vector3>();
        RightEyePosition = new List<Vector3>();

        LeftPosition = new List<Vector3>();
        RightPosition = new List<Vector3>();
        instance = this;
        GetUIComponent();
        

    }

    // Start is called before the first frame update
    void Start()
    {
        // 设置线段数量
        LeftEyeLineRenderer.positionCount = 9;
        // Nine outline positions: eight stored points plus point 0 again at the end, matching how
        // SetUIInit appends them.
        RightEyeLineRenderer.positionCount = 9;

        // Six positions per contrast curve, one for each comma value in contrastsensitivity fields
        // 1 and 2.
        LeftLineRenderer.positionCount = 6;
        RightLineRenderer.positionCount = 6;
        // Listeners are added once here rather than in OnEnable, so re-enabling the page does not
        // give the buttons duplicate handlers.
        SetUIEvent();
        // The first doctor request comes from here. Once isInit is false, OnEnable makes the
        // request on every later activation.
        SetDocotersDrop();
        isInit = false;
    }

    /// <summary>
    /// 获取UI组件
    /// </summary>
    void GetUIComponent()
    {
        // Transform.Find returns null for a missing name, so a renamed sibling makes .gameObject
        // throw during Awake.
        userInfoViewPage = transform.parent.Find("UserInfoSearch").gameObject;
        userListViewPage = transform.parent.Find("UserListViewPage").gameObject;


        // Every form control sits under one scroll content path, and a moved or renamed child
        // fails here at Awake.
        nameIput = transform.Find("FormBg/Scroll View/Viewport/Content/Form/NameInputField").GetComponent<InputField>();
        genderDrop = transform.Find("FormBg/Scroll View/Viewport/Content/Form/Gender").GetComponent<Dropdown>();
        datePicker = transform.Find("FormBg/Scroll View/Viewport/Content/Form/DatePicker").GetComponent<DatePicker>();
        // The calendar under the date picker; none of the methods here read dateGUI.
        dateGUI = transform.Find("FormBg/Scroll View/Viewport/Content/Form/DatePicker/Calendar").GetComponent<Calendar>();
        phoneInput = transform.Find("FormBg/Scroll View/Viewport/Content/Form/TelPhoneInput").GetComponent<InputField>();
        docoterDrop = transform.Find("FormBg/Scroll View/Viewport/Content/Form/Doctor").GetComponent<Dropdown>();
        addressInput = transform.Find("FormBg/Scroll View/Viewport/Content/Form/SiteInputField").GetComponent<InputField>();
        visionStateInput = transform.Find("FormBg/Scroll View/Viewport/Content/Form/EyeInputField").GetComponent<InputField>();

        //右眼
        UCVARDrop = transform.Find("FormBg/Scroll View/Viewport/Content/Form/RightEyeL").GetComponent<Dropdown>();
        // These dropdowns get only their caption text assigned; their option lists are set up
        // elsewhere.
        CVARDrop = transform.Find("FormBg/Scroll View/Viewport/Content/Form/RightEyeJ").GetComponent<Dropdown>();
        CVALDrop = transform.Find("FormBg/Scroll View/Viewport/Content/Form/LeftEyeJ").GetComponent<Dropdown>();
        UCVALDrop = transform.Find("FormBg/Scroll View/Viewport/Content/Form/LeftEyeL").GetComponent<Dropdown>();

        sphR = transform.Find("FormBg/Scroll View/Viewport/Content/Form/RightBallMirrorInput").GetComponent<InputField>();
        columnMirrorR = transform.Find("FormBg/Scroll View/Viewport/Content/Form/RightSquareMirrorInput").GetComponent<InputField>();
        axialDirectionR = transform.Find("FormBg/Scroll View/Viewport/Content/Form/RightAxialMirrorInput").GetComponent<InputField>();

        //左眼
        sphL = transform.Find("FormBg/Scroll View/Viewport/Content/Form/LeftBallMirrorInput").GetComponent<InputField>();
        columnMirrorL = transform.Find("FormBg/Scroll View/Viewport/Content/Form/LeftSquareMirrorInput").GetComponent<InputField>();
        axialDirectionL = transform.Find("FormBg/Scroll View/Viewport/Content/Form/LeftAxialMirrorInput").GetComponent<InputField>();

        // The buttons sit directly under this page, outside the scroll content.
        saveBtn = transform.Find("SaveBtn").GetComponent<Button>();
        deleteBtn = transform.Find("DeleteBtn").GetComponent<Button>();
        cancalBtn = transform.Find("CancelBtn").GetComponent<Button>();
        // Found next to this page under the same parent, like the two view pages above.
        formPage = transform.parent.Find("PrintPage").gameObject;

        // Sits inside the form, not beside the other buttons, and is wired to openprintPage.
        intoForm = transform.Find("FormBg/Scroll View/Viewport/Content/Form/IntoFormBtn").GetComponent<Button>();


        // The order here matches the digits 0 to 4 that UpdateUser packs into fb.
        amblyopiaToggle = transform.Find("FormBg/Scroll View/Viewport/Content/Form/AmblyopiaToggle").GetComponent<Toggle>();
        squintToggle = transform.Find("FormBg/Scroll View/Viewport/Content/Form/SquintToggle").GetComponent<Toggle>();
        excimerToggle = transform.Find("FormBg/Scroll View/Viewport/Content/Form/ExcimerToggle").GetComponent<Toggle>();
        lensImplantationToggle = transform.Find("FormBg/Scroll View/Viewport/Content/Form/LensImplantationToggle").GetComponent<Toggle>();
        RGPToggle = transform.Find("FormBg/Scroll View/Viewport/Content/Form/RGPToggle").GetComponent<Toggle>();

        //同时视
        tss = transform.Find("FormBg/Scroll View/Viewport/Content/Form/TsSeeInput").GetComponent<InputField>();
        // The eye toggles, the two deviation inputs and tss all map to fields of the single
        // simultaneous string.
        isLEyeYZ = transform.Find("FormBg/Scroll View/Viewport/Content/Form/IsLEyeYZToggle").GetComponent<Toggle>();
        isREyeYZ = transform.Find("FormBg/Scroll View/Viewport/Content/Form/IsREyeYZToggle").GetComponent<Toggle>();
        sppc = transform.Find("FormBg/Scroll View/Viewport/Content/Form/SppcInput").GetComponent<InputField>();
        czpc = transform.Find("FormBg/Scroll View/Viewport/Content/Form/CzpcInput").GetComponent<InputField>();
        yw = transform.Find("FormBg/Scroll View/Viewport/Content/Form/YwInput").GetComponent<InputField>();
        //眼位
        isgtxnx = transform.Find("FormBg/Scroll View/Viewport/Content/Form/GtxnxToggle").GetComponent<Toggle>();
        isgtxwx = transform.Find("FormBg/Scroll View/Viewport/Content/Form/GtxwxToggle").GetComponent<Toggle>();
        isywzc = transform.Find("FormBg/Scroll View/Viewport/Content/Form/YwzcToggle").GetComponent<Toggle>();

        // Shows field 3 of eyeresult.
        mabxxs = transform.Find("FormBg/Scroll View/Viewport/Content/Form/MpxxsInput").GetComponent<InputField>();
        //融合
        rh= transform.Find("FormBg/Scroll View/Viewport/Content/Form/RhInput").GetComponent<InputField>();
        // fk and _fk show with a trailing "°" that is removed on save.
        fk = transform.Find("FormBg/Scroll View/Viewport/Content/Form/FkInput").GetComponent<InputField>();
        _fk = transform.Find("FormBg/Scroll View/Viewport/Content/Form/_FkInput").GetComponent<InputField>();
        //立体视
        lts = transform.Find("FormBg/Scroll View/Viewport/Content/Form/LtsInput").GetComponent<InputField>();
        //客观对比敏感度
        dbmgd = transform.Find("FormBg/Scroll View/Viewport/Content/Form/DbmgdInput").GetComponent<InputField>();

        // Each value input pairs with an sbdx input below, and the pair is saved as "value;sbdx".
        sjlk = transform.Find("FormBg/Scroll View/Viewport/Content/Form/SjlkInput").GetComponent<InputField>();
        kjfx = transform.Find("FormBg/Scroll View/Viewport/Content/Form/KjfxInput").GetComponent<InputField>();
        sjjx= transform.Find("FormBg/Scroll View/Viewport/Content/Form/SjjxInput").GetComponent<InputField>();

        sjlksbdx = transform.Find("FormBg/Scroll View/Viewport/Content/Form/SjlkSbdxInput").GetComponent<InputField>();
        kjfxsbdx = transform.Find("FormBg/Scroll View/Viewport/Content/Form/KjfxSbdxInput").GetComponent<InputField>();
        sjjxsbdx = transform.Find("FormBg/Scroll View/Viewport/Content/Form/SjjxSbdxInput").GetComponent<InputField>();
        //色觉 建议
        sj = transform.Find("FormBg/Scroll View/Viewport/Content/Form/SjInput").GetComponent<InputField>();
        // jy carries field 0 of suggest.
        jy = transform.Find("FormBg/Scroll View/Viewport/Content/Form/JyInput").GetComponent<InputField>();
    

    }

    /// <summary>
    /// Each call adds one listener per button, so a second call would fire every handler twice.
    /// </summary>
    void SetUIEvent()
    {

        saveBtn.onClick.AddListener(() => { OnSaveBtnClick(); });
        deleteBtn.onClick.AddListener(() => { OnDeleteBtnClick(); });
        cancalBtn.onClick.AddListener(() => { OnCancelBtnClick(); });
        // openprintPage saves first, then shows the print objects.
        intoForm.onClick.AddListener(openprintPage);

    }
    /// <summary>
    /// OnSaveBtnClick can stop early on an empty name or a failed check, and the three print
    /// objects are activated afterwards in either case.
    /// </summary>
    void openprintPage()
    {
        OnSaveBtnClick();
        formCamera.SetActive(true);
        formData.SetActive(true);
        formPage.SetActive(true);
    }
    /// <summary>
    /// 从服务器获取数据并实现医生下拉菜单的添加
    /// </summary>
    void SetDocotersDrop()
    {
        // Shows the loading indicator, then requests the doctors for the manager's UserID.
        UnitySingleton<HintTextController>.Instance.LoadingImageCont();
        UnitySingleton<SQSeverDataManager>.Instance.OnGetDoctorList(UnitySingleton<SQSeverDataManager>.Instance.UserID);
        UnitySingleton<SQSeverDataManager>.Instance.getUserCheckListHistory = GetUserCheckListHistory.UserDataDoctor;
    }
    /// <summary>
    /// 设置医生选项
    /// </summary>
    /// <param name="adminList"></param>
    public void OnSetDocotersDrop(List<DoctorData> adminList)
    {
        // SetUIInit runs before and again after the option list is rebuilt. The second run writes
        // the record's values, doctor caption included, over the rebuilt dropdown.
        SetUIInit();
        docoterDrop.options.Clear();
        // With no doctors, a single blank option is added and the user is told to add a doctor
        // first.
        if (adminList.Count != 0)
        {
            // The options follow DoctorDataList.doctorDataList. UpdateUser finds the doctor id by
            // the name the caption shows.
            foreach (var admin in adminList)
            {
                
                Dropdown.OptionData DpOptionData = new Dropdown.OptionData();
                // Null entries are skipped, so the dropdown can end up with fewer options than
                // adminList has entries.
                if (admin != null)
                {
                    DpOptionData.text = admin.szname;
                    docoterDrop.options.Add(DpOptionData);
                }
            }
            SetUIInit();
            return;
        }
        // Keeps the dropdown from being left with no options at all.
        Dropdown.OptionData DpOptionData1 = new Dropdown.OptionData();
        DpOptionData1.text = "";
        docoterDrop.options.Add(DpOptionData1);
        SetUIInit();
        Debug.Log("获取医生信息为空!");
        UnitySingleton<HintTextController>.Instance.HintMessage("医生为空，请先添加医生！");

    }

    /// <summary>
    /// Loads the current record into every control and redraws the outlines and curves. It does
    /// nothing beyond logging when CURPLAYERDATA has no objectId.
    /// </summary>
    private void SetUIInit()
    {
        // Each load appends to these lists. Without the clear, a second load would index past the
        // renderers' fixed 9 and 6 positions.
        LeftEyePosition.Clear();
        RightEyePosition.Clear();

        LeftPosition.Clear();
        RightPosition.Clear();

        Debug.Log("开始更新编辑信息的信息");
        // Only a record with an objectId is loaded; otherwise the controls keep whatever they
        // showed before.
        if (UIUserListViewPage.CURPLAYERDATA.objectId != null)
        {
            // Every entry of LPQD is written into the same controls, so with several entries the
            // last one is what stays on screen.
            foreach (var player in UIUserViewPage.LPQD)
            {
                string gender = "";
                // "0" shows as 女 and any other value, null included, as 男. UpdateUser maps 女 back
                // to "0" and everything else to "1".
                if (player.gender == "0")
                {
                    gender = "女";
                }
                else
                {
                    gender = "男";
                }
             
                nameIput.text = player.username;
                genderDrop.captionText.text = gender;
                // Convert.ToDateTime parses with the current culture; a string it cannot read
                // throws, and the rest of the load stops.
                DateTime date = System.Convert.ToDateTime(player.dateOfBirth);
                datePicker.DateTime = date;
                phoneInput.text = player.telPhone;
                // Sets only the caption; no dropdown index is chosen to match the name.
                docoterDrop.captionText.text = player.doctorName;
                addressInput.text = player.address;
                visionStateInput.text = player.visionState;
                UCVARDrop.captionText.text = player.UCVAR;
                CVARDrop.captionText.text = player.CVAR;
                UCVALDrop.captionText.text = player.UCVAL;
                CVALDrop.captionText.text = player.CVAL;
                sphR.text = player.sphR;
                columnMirrorR.text = player.columnMirrorR;
                axialDirectionR.text = player.axialDirectionR;
                sphL.text = player.sphL;
                columnMirrorL.text = player.columnMirrorL;
                axialDirectionL.text = player.axialDirectionL;
                amblyopiaToggle.isOn = player.isAmblyopia;
                squintToggle.isOn = player.isStrabotomy;
                excimerToggle.isOn = player.isExcimerSurgery;
                lensImplantationToggle.isOn = player.isLensImplantation;
                RGPToggle.isOn = player.isRGP;
                // The null-conditional keeps this log from throwing when simultaneous is null; the
                // block below is skipped in that case.
                Debug.Log(player.simultaneous + "长度" + player.simultaneous?.Split(';').Length.ToString());
                // Layout as UpdateUser writes it: field 0 a constant "1", fields 1–2 the eye
                // toggles, 3–4 horizontal value and prism, 5–6 vertical value and prism, 7 tss.
                // Each field is read only when the split is long enough.
                if (player.simultaneous != null)
                {
                    // tss needs all eight fields.
                    if (player.simultaneous.Split(';').Length > 7)
                    {
                        tss.text = player.simultaneous.Split(';')[7];
                    }
                    // ChangeBool treats anything but "0" as on.
                    if (player.simultaneous.Split(';').Length > 1)
                        isLEyeYZ .isOn= ChangeBool(player.simultaneous.Split(';')[1]);
                    if (player.simultaneous.Split(';').Length > 2)
                        isREyeYZ.isOn = ChangeBool(player.simultaneous.Split(';')[2]);
                    // The horizontal pair needs at least five fields because it reads field 4 as
                    // the prism.
                    if (player.simultaneous.Split(';').Length > 4)
                    {
                        // A leading minus marks BO. For example, "-1.35" with prism "2.17" shows
                        // as "BO 1.35/(2.17△)", because Split('-')[1] keeps the text after the
                        // minus.
                        if (player.simultaneous.Split(';')[3].Contains("-"))
                        {
                            sppc.text = "BO " + player.simultaneous.Split(';')[3].Split('-')[1] + "/(" + player.simultaneous.Split(';')[4] + "△)";
                        }
                        else
                        {
                            // A value starting with 0 shows without a label, so "0" with "0" gives
                            // "0/(0△)". Substring(0,1) needs field 3 to be non-empty.
                            if (player.simultaneous.Split(';')[3].Substring(0,1)=="0")
                            {
                                sppc.text = player.simultaneous.Split(';')[3] + "/(" + player.simultaneous.Split(';')[4] + "△)";
                            }
                            else
                            {
                                // Longer values get BI, so "1.35" gives "BI 1.35/(2.17△)". A
                                // single character such as "5" shows as "5/(2△)", and the blank "
                                // ; " written for an empty entry comes back as " /( △)", which a
                                // save turns into " ; " again.
                                if (player.simultaneous.Split(';')[3].Length >1)
                                    sppc.text = "BI " + player.simultaneous.Split(';')[3] + "/(" + player.simultaneous.Split(';')[4] + "△)";
                                else
                                    sppc.text =  player.simultaneous.Split(';')[3] + "/(" + player.simultaneous.Split(';')[4] + "△)";
                            }
                            
                        }
                    }
                    // The vertical pair needs seven fields because it reads field 6 as the prism.
                    if (player.simultaneous.Split(';').Length > 6)
                    {
                        // A leading minus marks R/L, so "-1.35" with "2.17" shows as "R/L
                        // 1.35/(2.17△)".
                        if (player.simultaneous.Split(';')[5].Contains("-"))
                        {
                            czpc.text = "R/L " + player.simultaneous.Split(';')[5].Split('-')[1] + "/(" + player.simultaneous.Split(';')[6] + "△)";
                        }
                        else
                        {
                            // As on the horizontal side, values starting with 0 show without a
                            // label.
                            if (player.simultaneous.Split(';')[5].Substring(0, 1) == "0")
                            {
                                czpc.text = player.simultaneous.Split(';')[5] + "/(" + player.simultaneous.Split(';')[6] + "△)";
                            }
                            else
                            {
                                // Positive values longer than one character get the L/R label; a
                                // single character shows bare.
                                if(player.simultaneous.Split(';')[5].Length>1)
                                   czpc.text = "L/R " + player.simultaneous.Split(';')[5] + "/(" + player.simultaneous.Split(';')[6] + "△)";
                                else
                                    czpc.text = player.simultaneous.Split(';')[5] + "/(" + player.simultaneous.Split(';')[6] + "△)";
                            }
                            
                        }
                    }
                }

                // eyepos is split into left points, right points and the yw text, and nothing is
                // read unless all three fields are present.
                if (player.eyepos.Split(';').Length > 2)
                {
                    yw.text = player.eyepos.Split(';')[2];
                    // Both point lists are read under this one test of the left field's '|' count.
                    if (player.eyepos.Split(';')[0].Split('|').Length > 8)
                    {
                        // Each point is "x,y", parsed with the invariant culture so '.' decimals
                        // work on any device culture. For example, "12.5,-3" becomes (12.5, -3,
                        // 0), and a part with no comma is skipped.
                        if(player.eyepos.Split(';')[0].Split('|')[0].Split(',').Length>1)
                            LeftEyePosition.Add(new Vector3(float.Parse(player.eyepos.Split(';')[0].Split('|')[0].Split(',')[0], CultureInfo.InvariantCulture), float.Parse(player.eyepos.Split(';')[0].Split('|')[0].Split(',')[1], CultureInfo.InvariantCulture), 0));
                        if(player.eyepos.Split(';')[0].Split('|')[1].Split(',').Length > 1)
                            LeftEyePosition.Add(new Vector3(float.Parse(player.eyepos.Split(';')[0].Split('|')[1].Split(',')[0], CultureInfo.InvariantCulture), float.Parse(player.eyepos.Split(';')[0].Split('|')[1].Split(',')[1], CultureInfo.InvariantCulture), 0));
                        if(player.eyepos.Split(';')[0].Split('|')[2].Split(',').Length > 1)
                            LeftEyePosition.Add(new Vector3(float.Parse(player.eyepos.Split(';')[0].Split('|')[2].Split(',')[0], CultureInfo.InvariantCulture), float.Parse(player.eyepos.Split(';')[0].Split('|')[2].Split(',')[1], CultureInfo.InvariantCulture), 0));
                        if(player.eyepos.Split(';')[0].Split('|')[3].Split(',').Length > 1)
                            LeftEyePosition.Add(new Vector3(float.Parse(player.eyepos.Split(';')[0].Split('|')[3].Split(',')[0], CultureInfo.InvariantCulture), float.Parse(player.eyepos.Split(';')[0].Split('|')[3].Split(',')[1], CultureInfo.InvariantCulture), 0));
                        if(player.eyepos.Split(';')[0].Split('|')[4].Split(',').Length > 1)
                            LeftEyePosition.Add(new Vector3(float.Parse(player.eyepos.Split(';')[0].Split('|')[4].Split(',')[0], CultureInfo.InvariantCulture), float.Parse(player.eyepos.Split(';')[0].Split('|')[4].Split(',')[1], CultureInfo.InvariantCulture), 0));
                        if(player.eyepos.Split(';')[0].Split('|')[5].Split(',').Length > 1)
                            LeftEyePosition.Add(new Vector3(float.Parse(player.eyepos.Split(';')[0].Split('|')[5].Split(',')[0], CultureInfo.InvariantCulture), float.Parse(player.eyepos.Split(';')[0].Split('|')[5].Split(',')[1], CultureInfo.InvariantCulture), 0));
                        if(player.eyepos.Split(';')[0].Split('|')[6].Split(',').Length > 1)
                            LeftEyePosition.Add(new Vector3(float.Parse(player.eyepos.Split(';')[0].Split('|')[6].Split(',')[0], CultureInfo.InvariantCulture), float.Parse(player.eyepos.Split(';')[0].Split('|')[6].Split(',')[1], CultureInfo.InvariantCulture), 0));
                        if(player.eyepos.Split(';')[0].Split('|')[7].Split(',').Length > 1)
                            LeftEyePosition.Add(new Vector3(float.Parse(player.eyepos.Split(';')[0].Split('|')[7].Split(',')[0], CultureInfo.InvariantCulture), float.Parse(player.eyepos.Split(';')[0].Split('|')[7].Split(',')[1], CultureInfo.InvariantCulture), 0));
                        // Point 0 is appended again as the ninth position so the drawn line
                        // returns to its start.
                        if(player.eyepos.Split(';')[0].Split('|')[0].Split(',').Length > 1)
                            LeftEyePosition.Add(new Vector3(float.Parse(player.eyepos.Split(';')[0].Split('|')[0].Split(',')[0], CultureInfo.InvariantCulture), float.Parse(player.eyepos.Split(';')[0].Split('|')[0].Split(',')[1], CultureInfo.InvariantCulture), 0));
                        
                        // Writes only as many positions as were parsed; any remaining renderer
                        // positions keep their earlier values.
                        for (int i = 0; i < LeftEyePosition.Count; i++)
                        {
                            LeftEyeLineRenderer.SetPosition(i, LeftEyePosition[i]);
                        }

                        // Same layout as the left outline, with point 0 repeated last, but z is
                        // fixed at -1433 instead of 0.
                        if(player.eyepos.Split(';')[1].Split('|')[0].Split(',').Length > 1)
                            RightEyePosition.Add(new Vector3(float.Parse(player.eyepos.Split(';')[1].Split('|')[0].Split(',')[0], CultureInfo.InvariantCulture), float.Parse(player.eyepos.Split(';')[1].Split('|')[0].Split(',')[1], CultureInfo.InvariantCulture), -1433));
                        if(player.eyepos.Split(';')[1].Split('|')[1].Split(',').Length > 1)
                            RightEyePosition.Add(new Vector3(float.Parse(player.eyepos.Split(';')[1].Split('|')[1].Split(',')[0], CultureInfo.InvariantCulture), float.Parse(player.eyepos.Split(';')[1].Split('|')[1].Split(',')[1], CultureInfo.InvariantCulture), -1433));
                        if(player.eyepos.Split(';')[1].Split('|')[2].Split(',').Length > 1)
                            RightEyePosition.Add(new Vector3(float.Parse(player.eyepos.Split(';')[1].Split('|')[2].Split(',')[0], CultureInfo.InvariantCulture), float.Parse(player.eyepos.Split(';')[1].Split('|')[2].Split(',')[1], CultureInfo.InvariantCulture), -1433));
                        if(player.eyepos.Split(';')[1].Split('|')[3].Split(',').Length > 1)
                            RightEyePosition.Add(new Vector3(float.Parse(player.eyepos.Split(';')[1].Split('|')[3].Split(',')[0], CultureInfo.InvariantCulture), float.Parse(player.eyepos.Split(';')[1].Split('|')[3].Split(',')[1], CultureInfo.InvariantCulture), -1433));
                        if(player.eyepos.Split(';')[1].Split('|')[4].Split(',').Length > 1)
                            RightEyePosition.Add(new Vector3(float.Parse(player.eyepos.Split(';')[1].Split('|')[4].Split(',')[0], CultureInfo.InvariantCulture), float.Parse(player.eyepos.Split(';')[1].Split('|')[4].Split(',')[1], CultureInfo.InvariantCulture), -1433));
                        if(player.eyepos.Split(';')[1].Split('|')[5].Split(',').Length > 1)
                            RightEyePosition.Add(new Vector3(float.Parse(player.eyepos.Split(';')[1].Split('|')[5].Split(',')[0], CultureInfo.InvariantCulture), float.Parse(player.eyepos.Split(';')[1].Split('|')[5].Split(',')[1], CultureInfo.InvariantCulture), -1433));
                        if(player.eyepos.Split(';')[1].Split('|')[6].Split(',').Length > 1)
                            RightEyePosition.Add(new Vector3(float.Parse(player.eyepos.Split(';')[1].Split('|')[6].Split(',')[0], CultureInfo.InvariantCulture), float.Parse(player.eyepos.Split(';')[1].Split('|')[6].Split(',')[1], CultureInfo.InvariantCulture), -1433));
                        if(player.eyepos.Split(';')[1].Split('|')[7].Split(',').Length > 1)
                            RightEyePosition.Add(new Vector3(float.Parse(player.eyepos.Split(';')[1].Split('|')[7].Split(',')[0], CultureInfo.InvariantCulture), float.Parse(player.eyepos.Split(';')[1].Split('|')[7].Split(',')[1], CultureInfo.InvariantCulture), -1433));
                        if(player.eyepos.Split(';')[1].Split('|')[0].Split(',').Length > 1)
                            RightEyePosition.Add(new Vector3(float.Parse(player.eyepos.Split(';')[1].Split('|')[0].Split(',')[0], CultureInfo.InvariantCulture), float.Parse(player.eyepos.Split(';')[1].Split('|')[0].Split(',')[1], CultureInfo.InvariantCulture), -1433));
                        // The right renderer is filled the same way, with up to nine positions.
                        for (int i = 0; i < RightEyePosition.Count; i++)
                        {
                            RightEyeLineRenderer.SetPosition(i, RightEyePosition[i]);
                        }
                    }
                }
                // String.Split always returns at least one element, so the Length > 0 tests here
                // and below pass for any non-null string.
                if (player.eyeresult.Split(';').Length > 0)
                {

                    isgtxnx.isOn= ChangeBool(player.eyeresult.Split(';')[0]);
                }
                if (player.eyeresult.Split(';').Length > 1)
                {

                    isgtxwx.isOn = ChangeBool(player.eyeresult.Split(';')[1]);
                }
                if (player.eyeresult.Split(';').Length > 2)
                {

                    isywzc.isOn = ChangeBool(player.eyeresult.Split(';')[2]);
                }
                if (player.eyeresult.Split(';').Length > 3)
                {
                    mabxxs.text = player.eyeresult.Split(';')[3];
                }
                // fusion layout: field 0 fk, field 1 _fk, field 2 rh.
                if (player.fusion.Split(';').Length > 2)
                {
                    rh.text = player.fusion.Split(';')[2];
                }
                if (player.fusion.Split(';').Length > 0)
                {
                    // The "°" is added for display only; UpdateUser cuts at the first "°", so
                    // "12°" saves as "12".
                    fk.text = player.fusion.Split(';')[0]+"°";
                }
                if (player.fusion.Split(';').Length > 1)
                {
                    _fk.text = player.fusion.Split(';')[1] + "°";
                }
                if (player.stereopsis.Split(';').Length > 0)
                {
                    // The “ mark is display only and is cut off again on save.
                    lts.text = player.stereopsis.Split(';')[0] + "“";
                }
                // Field 0 (the text) goes into dbmgd; fields 1 and 2 are the curves.
                if (player.contrastsensitivity.Split(';').Length > 0)
                {
                    dbmgd.text = player.contrastsensitivity.Split(';')[0];
                }
                // Each comma value v of field 1 becomes the point (v, v, -2670), so all points lie
                // on x = y. For example, "6,5,4,3,2,1" gives (6,6), (5,5) and so on down to (1,1).
                if (player.contrastsensitivity.Split(';').Length > 1)
                {
                    // A curve is drawn only when field 1 has more than five comma values; values 1
                    // to 5 are skipped when empty.
                    if (player.contrastsensitivity.Split(';')[1].Split(',').Length > 5)
                    {
                        if (!string.IsNullOrEmpty(player.contrastsensitivity.Split(';')[1].Split(',')[0]))
                        {
                            Debug.Log(new Vector3(float.Parse(player.contrastsensitivity.Split(';')[1].Split(',')[0], CultureInfo.InvariantCulture), float.Parse(player.contrastsensitivity.Split(';')[1].Split(',')[0], CultureInfo.InvariantCulture), -2670));
                        }
                        LeftPosition.Add(new Vector3(float.Parse(player.contrastsensitivity.Split(';')[1].Split(',')[0], CultureInfo.InvariantCulture), float.Parse(player.contrastsensitivity.Split(';')[1].Split(',')[0], CultureInfo.InvariantCulture), -2670));
                        if (!string.IsNullOrEmpty(player.contrastsensitivity.Split(';')[1].Split(',')[1]))
                        {
                            LeftPosition.Add(new Vector3(float.Parse(player.contrastsensitivity.Split(';')[1].Split(',')[1], CultureInfo.InvariantCulture), float.Parse(player.contrastsensitivity.Split(';')[1].Split(',')[1], CultureInfo.InvariantCulture), -2670));
                        }
                        if (!string.IsNullOrEmpty(player.contrastsensitivity.Split(';')[1].Split(',')[2]))
                        {
                            LeftPosition.Add(new Vector3(float.Parse(player.contrastsensitivity.Split(';')[1].Split(',')[2], CultureInfo.InvariantCulture), float.Parse(player.contrastsensitivity.Split(';')[1].Split(',')[2], CultureInfo.InvariantCulture), -2670));
                        }      
                        if (!string.IsNullOrEmpty(player.contrastsensitivity.Split(';')[1].Split(',')[3]))
                        {
                            LeftPosition.Add(new Vector3(float.Parse(player.contrastsensitivity.Split(';')[1].Split(',')[3], CultureInfo.InvariantCulture), float.Parse(player.contrastsensitivity.Split(';')[1].Split(',')[3], CultureInfo.InvariantCulture), -2670));
                        } 
                        if (!string.IsNullOrEmpty(player.contrastsensitivity.Split(';')[1].Split(',')[4]))
                        {
                            LeftPosition.Add(new Vector3(float.Parse(player.contrastsensitivity.Split(';')[1].Split(',')[4], CultureInfo.InvariantCulture), float.Parse(player.contrastsensitivity.Split(';')[1].Split(',')[4], CultureInfo.InvariantCulture), -2670));
                        } 
                        if (!string.IsNullOrEmpty(player.contrastsensitivity.Split(';')[1].Split(',')[5]))
                        {
                            LeftPosition.Add(new Vector3(float.Parse(player.contrastsensitivity.Split(';')[1].Split(',')[5], CultureInfo.InvariantCulture), float.Parse(player.contrastsensitivity.Split(';')[1].Split(',')[5], CultureInfo.InvariantCulture), -2670));
                        } 
                        Debug.Log(LeftPosition.Count);
                        // Each point also moves its red dot, so LeftRedDotImage needs at least as
                        // many entries as there are points, up to six.
                        for (int i = 0; i < LeftPosition.Count; i++)
                        {
                            LeftLineRenderer.SetPosition(i, LeftPosition[i]);
                            LeftRedDotImage[i].transform.position = LeftPosition[i];
                        }
                        // Field 2 is the right curve, built the same way with z -3270.
                        if (!string.IsNullOrEmpty(player.contrastsensitivity.Split(';')[2].Split(',')[0]))
                        {
                            RightPosition.Add(new Vector3(float.Parse(player.contrastsensitivity.Split(';')[2].Split(',')[0], CultureInfo.InvariantCulture), float.Parse(player.contrastsensitivity.Split(';')[2].Split(',')[0], CultureInfo.InvariantCulture), -3270));
                        } 
                        if (!string.IsNullOrEmpty(player.contrastsensitivity.Split(';')[2].Split(',')[1]))
                        {
                            RightPosition.Add(new Vector3(float.Parse(player.contrastsensitivity.Split(';')[2].Split(',')[1], CultureInfo.InvariantCulture), float.Parse(player.contrastsensitivity.Split(';')[2].Split(',')[1], CultureInfo.InvariantCulture), -3270));
                        } 
                        if (!string.IsNullOrEmpty(player.contrastsensitivity.Split(';')[2].Split(',')[2]))
                        {
                            RightPosition.Add(new Vector3(float.Parse(player.contrastsensitivity.Split(';')[2].Split(',')[2], CultureInfo.InvariantCulture), float.Parse(player.contrastsensitivity.Split(';')[2].Split(',')[2], CultureInfo.InvariantCulture), -3270));
                        } 
                        if (!string.IsNullOrEmpty(player.contrastsensitivity.Split(';')[2].Split(',')[3]))
                        {
                            RightPosition.Add(new Vector3(float.Parse(player.contrastsensitivity.Split(';')[2].Split(',')[3], CultureInfo.InvariantCulture), float.Parse(player.contrastsensitivity.Split(';')[2].Split(',')[3], CultureInfo.InvariantCulture), -3270));
                        } 
                        if (!string.IsNullOrEmpty(player.contrastsensitivity.Split(';')[2].Split(',')[4]))
                        {
                            RightPosition.Add(new Vector3(float.Parse(player.contrastsensitivity.Split(';')[2].Split(',')[4], CultureInfo.InvariantCulture), float.Parse(player.contrastsensitivity.Split(';')[2].Split(',')[4], CultureInfo.InvariantCulture), -3270));
                        } 
                        if (!string.IsNullOrEmpty(player.contrastsensitivity.Split(';')[2].Split(',')[5]))
                        {
                            RightPosition.Add(new Vector3(float.Parse(player.contrastsensitivity.Split(';')[2].Split(',')[5], CultureInfo.InvariantCulture), float.Parse(player.contrastsensitivity.Split(';')[2].Split(',')[5], CultureInfo.InvariantCulture), -3270));
                        }
                        // RightRedDotImage must cover as many entries as RightPosition holds.
                        for (int i = 0; i < RightPosition.Count; i++)
                        {
                            RightLineRenderer.SetPosition(i, RightPosition[i]);
                            RightRedDotImage[i].transform.position = RightPosition[i];
                        }
                    }
                }
                // visualoutline, visualdirection and Visualfine each give a value in field 0 and
                // an sbdx value in field 1; UpdateUser writes each pair back joined by ';'.
                if (player.visualoutline.Split(';').Length > 0)
                {
                    sjlk.text = player.visualoutline.Split(';')[0];
                }
                if (player.visualoutline.Split(';').Length > 1)
                {
                    sjlksbdx.text = player.visualoutline.Split(';')[1];
                }
                if (player.visualdirection.Split(';').Length > 0)
                {
                    kjfx.text = player.visualdirection.Split(';')[0];
                }
                if (player.visualdirection.Split(';').Length > 1)
                {
                    kjfxsbdx.text = player.visualdirection.Split(';')[1];
                }
                if (player.Visualfine.Split(';').Length > 0)
                {
                    sjjx.text = player.Visualfine.Split(';')[0];
                }
                if (player.Visualfine.Split(';').Length > 1)
                {
                    sjjxsbdx.text = player.Visualfine.Split(';')[1];
                }
                // Only field 0 is shown. UpdateUser sends sj.text alone, so later fields of the
                // stored string are not part of the value sent.
                if (player.colourvision.Split(';').Length > 0)
                {
                    sj.text = player.colourvision.Split(';')[0];
                }

                // Like sj, only field 0 of suggest reaches jy.
                if (player.suggest.Split(';').Length > 0)
                {
                    jy.text = player.suggest.Split(';')[0];
                }
                Debug.Log("初始化用户查看信息成功！");
            }
        }
        else
        { Debug.Log("初始化用户查看信失败！"); }
    }

    /// <summary>
    /// Only "0" gives false; "1", "", a blank " " and any other text give true.
    /// </summary>
    public bool ChangeBool(string Bstring)
    {
        // Null also gives true, since it is not equal to "0".
        if (Bstring == "0")
        {return false;}
        return true;
    }

    /// <summary>
    /// Validates, packs and sends the form, then copies it onto UIUserViewPage.curPlayer. Every
    /// failed check returns before the send, so nothing is sent for a rejected form.
    /// </summary>
    void UpdateUser()
    {
        // string.Empty and "" are the same value. This check only logs, with no hint shown, unlike
        // the Judge checks.
        if(nameIput.text==string.Empty|| nameIput.text == "")
        {
            Debug.Log("用户名不能为空");
            return;
        }
        // For example, amblyopia plus RGP gives "04"; with nothing checked fb stays "".
        string fb = "";
        if (amblyopiaToggle.isOn)
            fb += "0";
        if (squintToggle.isOn)
            fb += "1";
        if (excimerToggle.isOn)
            fb += "2";
        if (lensImplantationToggle.isOn)
            fb += "3";
        if (RGPToggle.isOn)
            fb += "4";
        string genderInt = "";
        // Any caption other than 女 is sent as "1".
        if (genderDrop.captionText.text== "女")
            genderInt = "0";
        else
            genderInt = "1";

        // The nested Judge calls stop at the first empty value and show its message. The formatted
        // date string is never empty, so its check always passes.
        if (UIUserViewPage.curPlayer != null)
            if (Judge(nameIput.text, "用户名为空"))
                if (Judge(genderDrop.captionText.text, "性别为空"))
                    if (Judge(datePicker.DateTime.ToString("yyyy-MM-dd hh:mm:ss"), "日期为空"))
                        if (Judge(phoneInput.text, "电话为空"))
                            if (Judge(docoterDrop.captionText.text, "医生姓名为空"))
                                if (Judge(addressInput.text, "地址为空"))
                                {
                                    //暂时在此处检查数据正确与否
                                    string sppcS = " ; ";
                                    // Both default to " ; " so an empty deviation still fills its
                                    // two slots and tss stays at field 7 of simultaneous.
                                    string czpcS = " ; ";
                                    // Accepted forms: "BI 1.35/(2.17△)" gives "1.35;2.17", "BO
                                    // 1.35/(2.17△)" gives "-1.35;2.17", and plain "1.35/(2.17△)"
                                    // gives "1.35;2.17".
                                    if(!string.IsNullOrEmpty(sppc.text))
                                    {
                                        // Text without '/' or '△' is refused with a format hint,
                                        // and nothing is sent.
                                        if (sppc.text.Contains("/") && sppc.text.Contains("△"))
                                        {
                                            // The space separates the BI/BO label from the value;
                                            // Split(' ')[1] on the part before '/' is the value.
                                            if (sppc.text.Contains(" "))
                                            {
                                                // A first part with B but neither BI nor BO leaves
                                                // sppcS at its default " ; ".
                                                if (sppc.text.Split('/')[0].Contains("B"))
                                                {
                                                    if(sppc.text.Split('/')[0].Contains("BI"))
                                                        sppcS = sppc.text.Split('/')[0].Split(' ')[1] + ";" + sppc.text.Split('/')[1].Split('(')[1].Split('△')[0];
                                                    if (sppc.text.Split('/')[0].Contains("BO"))
                                                        sppcS = "-"+sppc.text.Split('/')[0].Split(' ')[1] + ";" + sppc.text.Split('/')[1].Split('(')[1].Split('△')[0];
                                                }
                                                else
                                                {
                                                    // A space with no label, as in " /( △)", keeps the
                                                    // text before '/' and the prism between '(' and '△'
                                                    // unchanged.
                                                    sppcS = sppc.text.Split('/')[0] + ";" + sppc.text.Split('/')[1].Split('(')[1].Split('△')[0];
                                                }

                                            }
                                            else
                                            {
                                                // Without a space, any B means a label typed without
                                                // its space, which is refused.
                                                if (sppc.text.Contains("B"))
                                                {
                                                    UnitySingleton<UIHintPage>.Instance.ShowMessage("水平偏差输入格式不对!\n格式为:\nBI 1.35/(2.17△)\n注意BI后应有空格");
                                                    return;
                                                }
                                                else
                                                {
                                                    // The prism is the text between '(' and '△' in the
                                                    // part after '/'.
                                                    sppcS = sppc.text.Split('/')[0] + ";" + sppc.text.Split('/')[1].Split('(')[1].Split('△')[0];
                                                }
                                            }

                                        }
                                        else
                                        {
                                            UnitySingleton<UIHintPage>.Instance.ShowMessage("水平偏差输入格式不对!\n格式为:\nBI 1.35/(2.17△)\n注意BI后应有空格");
                                            return;
                                        }
                                    }

                                    // Accepted forms: "R/L 1.35/(2.17△)" gives "-1.35;2.17", "L/R
                                    // 1.35/(2.17△)" gives "1.35;2.17", and unlabelled text keeps
                                    // its value as typed.
                                    if (!string.IsNullOrEmpty(czpc.text))
                                    {
                                        // Text without '/' or '△' is refused with the vertical
                                        // format hint.
                                        if (czpc.text.Contains("/") && czpc.text.Contains("△"))
                                        {
                                            if (czpc.text.Contains(" "))
                                            {
                                                // "L/R" also contains R, so both labels pass this
                                                // test. The label itself holds a '/', so "R/L
                                                // 1.35/(2.17△)" splits into "R", "L 1.35" and
                                                // "(2.17△)", and the prism comes from Split('/')[2].
                                                if (czpc.text.Split(' ')[0].Contains("R"))
                                                {
                                                    if(czpc.text.Split(' ')[0].Contains("R/L"))
                                                        czpcS = "-"+czpc.text.Split(' ')[1].Split('/')[0] + ";" + czpc.text.Split('/')[2].Split('(')[1].Split('△')[0];
                                                    if (czpc.text.Split(' ')[0].Contains("L/R"))
                                                        czpcS = czpc.text.Split(' ')[1].Split('/')[0] + ";" + czpc.text.Split('/')[2].Split('(')[1].Split('△')[0];
                                                }
                                                else
                                                {
                                                    // A first token with no R is read as plain value and
                                                    // prism.
                                                    czpcS = czpc.text.Split('/')[0] + ";" + czpc.text.Split('/')[1].Split('(')[1].Split('△')[0];
                                                }

                                            }
                                            else
                                            {
                                                // Without a space, any R or L means a label typed
                                                // without its space, which is refused.
                                                if (czpc.text.Contains("R") || czpc.text.Contains("L" ))
                                                {
                                                    UnitySingleton<UIHintPage>.Instance.ShowMessage("垂直偏差输入格式不对!\n格式为:\nR/L 1.35/(2.17△)\n注意R/L后应有空格");
                                                    return;
                                                }
                                                else
                                                {
                                                    // No label and no space, as in "5/(2△)", gives
                                                    // "5;2".
                                                    czpcS = czpc.text.Split('/')[0] + ";" + czpc.text.Split('/')[1].Split('(')[1].Split('△')[0];
                                                }
                                            }
                                        }
                                        else
                                        {
                                            UnitySingleton<UIHintPage>.Instance.ShowMessage("垂直偏差输入格式不对!\n格式为:\nR/L 1.35/(2.17△)\n注意R/L后应有空格");
                                            return;
                                        }
                                    }
                                    // The doctor id is that of the listed doctor the caption names
                                    // (the record's doctor until another is picked), else the
                                    // record's own doctor id.
                                    UnitySingleton<SQSeverDataManager>.Instance.OnUpdateUserAtHospital(
                                        UIUserListViewPage.CURPLAYERDATA.objectId,
                                        nameIput.text,
                                        genderInt,
                                        datePicker.DateTime.ToString("yyyy-MM-dd hh:mm:ss"),
                                        phoneInput.text,
                                        DoctorDataList.doctorDataList.Find(d => d.szname == docoterDrop.captionText.text)?.doctorid ?? UIUserViewPage.curPlayer.doctorid,
                                        addressInput.text,
                                        visionStateInput.text,
                                        UCVARDrop.captionText.text,
                                        UCVALDrop.captionText.text,
                                        CVARDrop.captionText.text,
                                        CVALDrop.captionText.text,
                                        sphR.text,
                                        sphL.text,
                                        columnMirrorR.text,
                                        columnMirrorL.text,
                                        axialDirectionR.text,
                                        axialDirectionL.text,
                                        fb,
                                        "1;"+BString(isLEyeYZ.isOn)+";"+BString(isREyeYZ.isOn)+";" + sppcS + ";" + czpcS+";"+tss.text,
                                        SavedFields(UIUserViewPage.curPlayer.eyepos, 0, "0;0") + ";" + yw.text,
                                        BString(isgtxnx.isOn) + ";" + BString(isgtxwx.isOn) + ";" + BString(isywzc.isOn)+";"+mabxxs.text,
                                        fk.text.Split('°')[0]+";"+_fk.text.Split('°')[0]+";"+rh.text,
                                       lts.text.Split('“')[0],
                                       dbmgd.text + ";" + SavedFields(UIUserViewPage.curPlayer.contrastsensitivity, 1, "6,5,4,3,2,1;6,5,4,3,2,1"),
                                       sjlk.text+";"+sjlksbdx.text,
                                        kjfx.text + ";" + kjfxsbdx.text,
                                        sjjx.text + ";" + sjjxsbdx.text,
                                        sj.text,
                                        jy.text
                                        );
                                    Debug.Log("视觉轮廓的值为："+sjlk.text);
                                    // Shows the loading indicator after the request is issued.
                                    UnitySingleton<HintTextController>.Instance.LoadingImageCont();

                                        // The local record is updated right after the request is
                                        // issued; this method does not wait for a reply.
                                        UIUserViewPage.curPlayer.username = nameIput.text;
                                        // Stores the caption text (女 or 男), not the "0"/"1" code
                                        // sent to the server.
                                        UIUserViewPage.curPlayer.gender = genderDrop.captionText.text;
                                        // Same format string as the value sent, so the local and
                                        // sent dates match.
                                        UIUserViewPage.curPlayer.dateOfBirth = datePicker.DateTime.ToString("yyyy-MM-dd hh:mm:ss");
                                        UIUserViewPage.curPlayer.telPhone = phoneInput.text;
                                        // Keeps the caption name; the doctor id sent to the server
                                        // is not stored here.
                                        UIUserViewPage.curPlayer.doctorName = docoterDrop.captionText.text;
                                        UIUserViewPage.curPlayer.address = addressInput.text;
                                        UIUserViewPage.curPlayer.visionState = visionStateInput.text;

                                        UIUserViewPage.curPlayer.UCVAR = UCVARDrop.captionText.text;
                                        UIUserViewPage.curPlayer.CVAR = CVARDrop.captionText.text;
                                        UIUserViewPage.curPlayer.UCVAL = UCVALDrop.captionText.text;
                                        UIUserViewPage.curPlayer.CVAL = CVALDrop.captionText.text;

                                        UIUserViewPage.curPlayer.sphR = sphR.text;
                                        UIUserViewPage.curPlayer.columnMirrorR = columnMirrorR.text;
                                        UIUserViewPage.curPlayer.axialDirectionR = axialDirectionR.text;
                                        UIUserViewPage.curPlayer.sphL = sphL.text;
                                        UIUserViewPage.curPlayer.columnMirrorL = columnMirrorL.text;
                                        UIUserViewPage.curPlayer.axialDirectionL = axialDirectionL.text;

                                        UIUserViewPage.curPlayer.isAmblyopia = amblyopiaToggle.isOn;
                                        UIUserViewPage.curPlayer.isStrabotomy = squintToggle.isOn;
                                        UIUserViewPage.curPlayer.isExcimerSurgery = excimerToggle.isOn;
                                        UIUserViewPage.curPlayer.isLensImplantation = lensImplantationToggle.isOn;
                                        UIUserViewPage.curPlayer.isRGP = RGPToggle.isOn;
                                        //同时视
                                        UIUserViewPage.curPlayer.tss = tss.text;
                                        UIUserViewPage.curPlayer.isLEyeYZ = isLEyeYZ.isOn;
                                        UIUserViewPage.curPlayer.isREyeYZ = isREyeYZ.isOn;
                                        // sppc and czpc are kept as the displayed labelled text,
                                        // not as the packed pairs sent.
                                        UIUserViewPage.curPlayer.sppc = sppc.text;
                                        UIUserViewPage.curPlayer.czpc = czpc.text;
                                        UIUserViewPage.curPlayer.yw = yw.text;
                                        //眼位
                                        UIUserViewPage.curPlayer.isgtxnx = isgtxnx.isOn;
                                        UIUserViewPage.curPlayer.isgtxwx = isgtxwx.isOn;
                                        UIUserViewPage.curPlayer.isywzc = isywzc.isOn;
                                        UIUserViewPage.curPlayer.mabxxs = mabxxs.text;
                                        //融合
                                        UIUserViewPage.curPlayer.rh = rh.text;
                                        // fk1 and fk2 keep the "°" suffix as displayed, and lts
                                        // keeps its “ mark.
                                        UIUserViewPage.curPlayer.fk1 = fk.text;
                                        UIUserViewPage.curPlayer.fk2 = _fk.text;
                                        //立体视
                                        UIUserViewPage.curPlayer.lts = lts.text;
                                        //对比敏感度
                                        UIUserViewPage.curPlayer.dbmgd = dbmgd.text;
                                        // The value inputs and their sbdx partners are stored as
                                        // separate fields rather than as the joined pairs sent.
                                        UIUserViewPage.curPlayer.sjlk = sjlk.text;
                                        UIUserViewPage.curPlayer.kjfx = kjfx.text;
                                        UIUserViewPage.curPlayer.sjjx = sjjx.text;

                                        UIUserViewPage.curPlayer.sjlksbdx = sjlksbdx.text;
                                        UIUserViewPage.curPlayer.kjfxsbdx = kjfxsbdx.text;
                                        UIUserViewPage.curPlayer.sjjxsbdx = sjjxsbdx.text;
                                        UIUserViewPage.curPlayer.sj = sj.text;
                                        UIUserViewPage.curPlayer.jy = jy.text;
                                }

    }
    /// <summary>
    /// Fields first and first+1 of the record's saved ';' string, or fallback when it has none.
    /// The form only shows the outline points and the curves, so a save keeps them as they are.
    /// </summary>
    string SavedFields(string saved, int first, string fallback)
    {
        // For example, saved "1,2|3,4;5,6|7,8;text" with first 0 gives "1,2|3,4;5,6|7,8". A null
        // string, or one with fewer than first+2 fields, gives the fallback.
        if (saved == null || saved.Split(';').Length < first + 2)
            return fallback;
        return saved.Split(';')[first] + ";" + saved.Split(';')[first + 1];
    }
    /// <summary>
    /// The counterpart of ChangeBool for the stored "0"/"1" flags.
    /// </summary>
    public string BString(bool B)
    {
        if (B)
        { return "1"; }
        return "0";
    }
    /// <summary>
    /// Logs the text and shows the message followed by "！" when the text is null or empty.
    /// </summary>
    public bool Judge(string text,string message)
    {
        Debug.Log(text+"！");
        if (string.IsNullOrEmpty(text))
        {
            UnitySingleton<UIHintPage>.Instance.ShowMessage(message + "！");
            return false;
        }
        return true;
    }
    /// <summary>
    /// Passes only when text contains at least one '/'; "1.35" gives one part and fails.
    /// </summary>
    public bool JudgeText(string text, string message)
    {
        Debug.Log(text.Split('/').Length + "+*+*+*+*+*+*+*+*+*+*+");
        if (text.Split('/').Length < 2)
        {
            UnitySingleton<UIHintPage>.Instance.ShowMessage(message + "！");
            return false;
        }
        return true;
    }
    /// <summary>
    /// Also called from openprintPage before the print objects are shown.
    /// </summary>
    public void OnSaveBtnClick()
    {
        AudioMag.Instance().PlayAudio(AudioTypeEnum.Btn, "MenuSelectionButtonSoundEffects");

        UpdateUser();
    }

    public void OnDeleteBtnClick()
    {
        AudioMag.Instance().PlayAudio(AudioTypeEnum.Btn, "MenuSelectionButtonSoundEffects");

    }

    /// <summary>
    /// Leaves without saving: hides this page and shows the search page again.
    /// </summary>
    public void OnCancelBtnClick()
    {
        AudioMag.Instance().PlayAudio(AudioTypeEnum.Btn, "MenuSelectionButtonSoundEffects");
        gameObject.SetActive(false);
        userInfoViewPage.SetActive(true);
    }

    /// <summary>
    /// The first activation reaches here before Start, while isInit is still true, so the first
    /// request comes from Start. Every later activation requests the doctor list again.
    /// </summary>
    private void OnEnable()
    {
        
            if(!isInit)
                SetDocotersDrop();
    }









    /// <summary>
    /// Outline points for the two eyes, at most nine each, cleared at the start of every SetUIInit.
    /// </summary>
    List<Vector3> LeftEyePosition;
    List<Vector3> RightEyePosition;

    /// <summary>
    /// Contrast curve points, at most six per side, also cleared by SetUIInit.
    /// </summary>
    List<Vector3> LeftPosition;
    List<Vector3> RightPosition;
    /// <summary>
    /// The eye renderers get 9 positions and the curve renderers 6, set in Start.
    /// </summary>
    public LineRenderer LeftEyeLineRenderer;
    public LineRenderer RightEyeLineRenderer;
    public LineRenderer LeftLineRenderer;
    public LineRenderer RightLineRenderer;
    /// <summary>
    /// Index-matched to the curve points; entry i is moved to point i.
    /// </summary>
    public List<GameObject> LeftRedDotImage;
    public List<GameObject> RightRedDotImage;



}
