using System.Collections.Generic;
using SpringGUI;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// MainScene's record-editing page (CompileUserInfo, under UserListPage) and clinic statistics page
    /// (HospitalInfoPage, under the menu), with the objects UIUserEditPage and HospitalDrillAndTopUpData look up.
    /// </summary>
    public static class MenuEditPages
    {
        static readonly string[] Acuity = { "0.1", "0.2", "0.3", "0.4", "0.5", "0.6", "0.7", "0.8", "0.9", "1.0", "1.2", "1.5" };

        /// <summary>
        /// CompileUserInfo (hidden; the host opens it with `open`, as the info page would) with
        /// FormBg/Scroll View/Viewport/Content/Form/{the form's inputs, dropdowns (caption "Label"), toggles,
        /// DatePicker/Calendar, IntoFormBtn, EyePosition/{LeftEyeLine, RightEyeLine},
        /// ContrastSensitivity/{LeftLine, RightLine, LeftDot0..5, RightDot0..5}}, SaveBtn, DeleteBtn, CancelBtn;
        /// and the sibling PrintPage (hidden) with FormCamera (Camera) and FormData, the print page's camera and data.
        /// </summary>
        public static void BuildUserEditPage(Transform userListPage)
        {
            var page = Child(userListPage.gameObject, "CompileUserInfo");
            page.SetActive(false);
            var form = Path(page, "FormBg/Scroll View/Viewport/Content/Form");
            foreach (var name in new[] { "NameInputField", "TelPhoneInput", "SiteInputField", "EyeInputField",
                "RightBallMirrorInput", "RightSquareMirrorInput", "RightAxialMirrorInput",
                "LeftBallMirrorInput", "LeftSquareMirrorInput", "LeftAxialMirrorInput",
                "TsSeeInput", "SppcInput", "CzpcInput", "YwInput", "MpxxsInput", "RhInput", "FkInput", "_FkInput",
                "LtsInput", "DbmgdInput", "SjlkInput", "KjfxInput", "SjjxInput", "SjlkSbdxInput", "KjfxSbdxInput",
                "SjjxSbdxInput", "SjInput", "JyInput" })
                Child(form, name).AddComponent<InputField>();
            Drop(form, "Gender", "男", "女");
            Drop(form, "Doctor");
            foreach (var name in new[] { "RightEyeL", "RightEyeJ", "LeftEyeJ", "LeftEyeL" }) Drop(form, name, Acuity);
            var picker = Child(form, "DatePicker");
            picker.AddComponent<DatePicker>();
            Child(picker, "Calendar").AddComponent<Calendar>();
            Child(form, "IntoFormBtn").AddComponent<Button>();
            foreach (var name in new[] { "AmblyopiaToggle", "SquintToggle", "ExcimerToggle", "LensImplantationToggle", "RGPToggle",
                "IsLEyeYZToggle", "IsREyeYZToggle", "GtxnxToggle", "GtxwxToggle", "YwzcToggle" })
                Child(form, name).AddComponent<Toggle>();
            foreach (var name in new[] { "SaveBtn", "DeleteBtn", "CancelBtn" }) Child(page, name).AddComponent<Button>();

            var eyePosition = Child(form, "EyePosition");
            var contrast = Child(form, "ContrastSensitivity");
            var edit = page.AddComponent<UIUserEditPage>();
            edit.LeftEyeLineRenderer = Child(eyePosition, "LeftEyeLine").AddComponent<LineRenderer>();
            edit.RightEyeLineRenderer = Child(eyePosition, "RightEyeLine").AddComponent<LineRenderer>();
            edit.LeftLineRenderer = Child(contrast, "LeftLine").AddComponent<LineRenderer>();
            edit.RightLineRenderer = Child(contrast, "RightLine").AddComponent<LineRenderer>();
            edit.LeftRedDotImage = new List<GameObject>();
            edit.RightRedDotImage = new List<GameObject>();
            for (int i = 0; i < 6; i++) edit.LeftRedDotImage.Add(Child(contrast, "LeftDot" + i));
            for (int i = 0; i < 6; i++) edit.RightRedDotImage.Add(Child(contrast, "RightDot" + i));

            var print = Child(userListPage.gameObject, "PrintPage");
            print.SetActive(false);
            edit.formCamera = Child(print, "FormCamera");
            edit.formCamera.AddComponent<Camera>();
            edit.formData = Child(print, "FormData");
            edit.formCamera.SetActive(false);
            edit.formData.SetActive(false);
        }

        /// <summary>
        /// HospitalInfoPage (hidden until the menu's HospitalInfoBtn) with HospitalInfoMainPage (blank, shown first)
        /// and DrillAndTopUpPage (hidden; the host opens it with `open`, as the main page would):
        /// FormBg/FormLayout/{StartDate, EndDate}/DateText (set as the date picker would, with `type`),
        /// FormBg/DataText/{SearchResult, SearchResultTo, DrillTimes, RechargeTimes}, FormBg/InquireButton,
        /// FormBg/SureStatButton, backBtn. The Inspector fields name the menu's UserListPage and
        /// BG/TopPanelBtn/HospitalInfoBtn (its IsChoose and Text).
        /// </summary>
        public static void BuildHospitalInfoPage(Transform menu)
        {
            var info = Child(menu.gameObject, "HospitalInfoPage");
            info.SetActive(false);
            var main = Child(info, "HospitalInfoMainPage");
            var stats = Child(info, "DrillAndTopUpPage");
            stats.SetActive(false);
            Path(stats, "FormBg/FormLayout/StartDate/DateText").AddComponent<Text>();
            Path(stats, "FormBg/FormLayout/EndDate/DateText").AddComponent<Text>();
            var data = Path(stats, "FormBg/DataText");
            foreach (var name in new[] { "SearchResult", "SearchResultTo", "DrillTimes", "RechargeTimes" }) Child(data, name).AddComponent<Text>();
            Path(stats, "FormBg/InquireButton").AddComponent<Button>();
            Path(stats, "FormBg/SureStatButton").AddComponent<Button>();
            Child(stats, "backBtn").AddComponent<Button>();

            var page = stats.AddComponent<HospitalDrillAndTopUpData>();
            var infoBtn = menu.Find("BG/TopPanelBtn/HospitalInfoBtn");
            page.UserListPage = menu.Find("UserListPage").gameObject;
            page.HospitalInfoPage = info;
            page.HospitalInfoMainPage = main;
            page.HospitalInfoBtnChooseObj = infoBtn.Find("IsChoose").gameObject;
            page.HospitalInfoBtnText = infoBtn.Find("Text").GetComponent<Text>();
        }

        /// <summary>A dropdown with its caption Text "Label" and the given options.</summary>
        static void Drop(GameObject parent, string name, params string[] options)
        {
            var go = Child(parent, name);
            var drop = go.AddComponent<Dropdown>();
            drop.captionText = Child(go, "Label").AddComponent<Text>();
            foreach (var option in options) drop.options.Add(new Dropdown.OptionData(option));
            drop.RefreshShownValue();
        }

        /// <summary>The object at path under parent, made (active) where missing.</summary>
        static GameObject Path(GameObject parent, string path)
        {
            foreach (var name in path.Split('/'))
            {
                var found = parent.transform.Find(name);
                parent = found != null ? found.gameObject : Child(parent, name);
            }
            return parent;
        }

        static GameObject Child(GameObject parent, string name)
        {
            return GameCommon.Child(parent, name);
        }
    }
}
