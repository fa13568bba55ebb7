using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The loading image shown while a server request is pending, and a short hint text. Every
/// message is logged too, so it is seen when no UI is set.
/// </summary>
public class HintTextController : UnitySingleton<HintTextController>
{
    // loadingImage is shown while a request is pending, hintText's object for hintTime seconds.
    public GameObject loadingImage;
    public Text hintText;
    public float hintTime = 2f;

    private Coroutine loadingCor;
    private Coroutine hintCor;

    /// <summary>
    /// Shows the loading image until SQSeverDataManager has no pending request.
    /// </summary>
    public void LoadingImageCont()
    {
        Debug.Log("加载中...");
        if (loadingImage == null)
            return;
        if (loadingCor != null)
            StopCoroutine(loadingCor);
        loadingImage.SetActive(true);
        loadingCor = StartCoroutine(WaitReply());
    }

    private IEnumerator WaitReply()
    {
        // The request may be sent right after this call, so the first check is a frame later.
        do
        {
            yield return null;
        } while (UnitySingleton<SQSeverDataManager>.Instance.IsWaiting);
        loadingImage.SetActive(false);
        loadingCor = null;
    }

    public void HintMessage(string message)
    {
        Debug.Log(message);
        if (hintText == null)
            return;
        hintText.text = message;
        hintText.gameObject.SetActive(true);
        if (hintCor != null)
            StopCoroutine(hintCor);
        hintCor = StartCoroutine(HideHint());
    }

    private IEnumerator HideHint()
    {
        yield return new WaitForSeconds(hintTime);
        hintText.gameObject.SetActive(false);
        hintCor = null;
    }

    /// <summary>
    /// Tells that the training time is used up and must be topped up.
    /// </summary>
    public void TopupSaveMessage()
    {
        HintMessage("训练时长不足，请先充值！");
    }
}
