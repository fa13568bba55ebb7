/*
 * Cut half that returns itself to HalfFruitManager's pool once no camera renders it; type holds
 * its HalfFriuts index.
 */
using UnityEngine;

namespace FruitSlice
{
    public class HalfFruit : MonoBehaviour
    {
        public int type;
        // Start is called before the first frame update
        void Start()
        {

        }
        private void OnBecameInvisible()
        {
            if (!GetComponent<Renderer>().isVisible)
            {
                HalfFruitManager.Instance.ReturnHalfFruitToPool(gameObject);

            }
        }

       

    }
}
