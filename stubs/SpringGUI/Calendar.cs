// Stand-in for SpringGUI's Calendar: the date picker's drop-down calendar, only looked up by the scripts.
namespace SpringGUI
{
    public class Calendar : UnityEngine.MonoBehaviour
    {
    }
}
