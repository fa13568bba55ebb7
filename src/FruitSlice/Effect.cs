/*
 * A pooled effect that returns its GameObject to MyEffectManager's pool two seconds after
 * OnActivated is called. Disabling the object first stops that pending return, so an old timer
 * cannot return it later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FruitSlice
{
    public class Effect : MonoBehaviour
    {
        public int type;

        private Coroutine hideCoroutine;

        public void OnActivated()
        {
            hideCoroutine = StartCoroutine(HideAfterDelay(2.0f));
        }

        IEnumerator HideAfterDelay(float delay)
        {
            yield return new WaitForSeconds(delay);
            MyEffectManager.Instance.ReturneffectToPool(gameObject);
        }

        void OnDisable()
        {
            if (hideCoroutine != null)
            {
                StopCoroutine(hideCoroutine);
            }
        }
    }
}
