using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A message pop-up: a panel with the message and a close button. Every message is logged too.
/// </summary>
public class UIHintPage : UnitySingleton<UIHintPage>
{
    // The pop-up is a child, so this object stays active while it is hidden.
    public GameObject panel;
    public Text messageText;
    public Button closeBtn;

    void Start()
    {
        if (closeBtn != null)
            closeBtn.onClick.AddListener(OnCloseBtn);
    }

    public void ShowMessage(string message)
    {
        Debug.Log(message);
        if (panel == null)
            return;
        messageText.text = message;
        panel.SetActive(true);
    }

    private void OnCloseBtn()
    {
        AudioMag.Instance().PlayAudio(AudioTypeEnum.Btn, "MenuSelectionButtonSoundEffects");
        panel.SetActive(false);
    }
}
