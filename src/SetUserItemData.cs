using UnityEngine.Events;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the user list: shows a user's name and phone and runs the row's buttons.
/// </summary>
public class SetUserItemData : MonoBehaviour
{
    // UnfoldObj is the row's child "Unfold", the name UIUserListViewPage folds rows by.
    public GameObject FoldObj;
    public GameObject UnfoldObj;
    public Text nameText;
    public Text phoneText;
    public Button startBtn;
    public Button settingBtn;
    public Button addBtn;
    public Button infoBtn;
    public Button recordBtn;
    public Button unfoldBtn;
    public Button foldBtn;

    //当前行用户的objectId
    public string objectId;

    /// <summary>
    /// Shows the user and sets the buttons (start, settings, add sessions, info, records, unfold,
    /// fold) to the given actions, replacing the earlier ones.
    /// </summary>
    public void ShowUserInfo(string userName, string phone, UnityAction onStart, UnityAction onSetting,
        UnityAction onAdd, UnityAction onInfo, UnityAction onRecord, UnityAction onUnfold, UnityAction onFold,
        string objectId)
    {
        nameText.text = userName;
        phoneText.text = phone;
        this.objectId = objectId;
        SetBtn(startBtn, onStart);
        SetBtn(settingBtn, onSetting);
        SetBtn(addBtn, onAdd);
        SetBtn(infoBtn, onInfo);
        SetBtn(recordBtn, onRecord);
        SetBtn(unfoldBtn, onUnfold);
        SetBtn(foldBtn, onFold);
    }

    private void SetBtn(Button btn, UnityAction action)
    {
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(action);
    }
}
