using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The loading background shown while MainScene starts; MenuScene hides BG once it is ready.
/// </summary>
public class UILoadBG : MonoBehaviour
{
    public static UILoadBG ins;

    public Image BG;

    private void Awake()
    {
        ins = this;
    }
}
