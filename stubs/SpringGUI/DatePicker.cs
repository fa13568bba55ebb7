// Stand-in for SpringGUI's DatePicker: holds the picked date.
namespace SpringGUI
{
    public class DatePicker : UnityEngine.MonoBehaviour
    {
        private System.DateTime date = System.DateTime.Today;

        /// <summary>The picked date; today until one is set.</summary>
        public System.DateTime DateTime
        {
            get { return date; }
            set { date = value; }
        }
    }
}
