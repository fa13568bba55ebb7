using UnityEngine;

/// <summary>
/// The game list page ("GamePage" under UserListPage).
/// </summary>
public class UIGamePage : MonoBehaviour
{
    public static UIGamePage Instance;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Leaves the game list for the user list.
    /// </summary>
    public void OnBackPlane()
    {
        gameObject.SetActive(false);
        transform.parent.Find("UserListViewPage").gameObject.SetActive(true);
    }
}
