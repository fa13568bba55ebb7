using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Prompts of the drill: "the maximum training time is reached". Every prompt is logged too.
/// </summary>
public class PromptManager : UnitySingleton<PromptManager>
{
    // The prompt panel is a child, so this object stays active while it is hidden.
    public GameObject maxXunLianPrompt;
    public Text promptText;
    public Button closeBtn;

    void Start()
    {
        if (closeBtn != null)
            closeBtn.onClick.AddListener(OnCloseBtn);
    }

    /// <summary>
    /// 达到最大训练时长的提示
    /// </summary>
    public void MaxXunLianPrompt()
    {
        string message = "已达到最大训练时长！";
        Debug.Log(message);
        if (maxXunLianPrompt == null)
            return;
        promptText.text = message;
        maxXunLianPrompt.SetActive(true);
    }

    private void OnCloseBtn()
    {
        AudioMag.Instance().PlayAudio(AudioTypeEnum.Btn, "MenuSelectionButtonSoundEffects");
        maxXunLianPrompt.SetActive(false);
    }
}
