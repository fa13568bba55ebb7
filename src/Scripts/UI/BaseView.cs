using UnityEngine;

namespace モ.UI
{
    /// <summary>
    /// A view that is shown and hidden as a whole object.
    /// </summary>
    public class BaseView : MonoBehaviour
    {
        public virtual void Show()
        {
            gameObject.SetActive(true);
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
