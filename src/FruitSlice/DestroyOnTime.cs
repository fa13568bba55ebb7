/*
 * Destroys its own GameObject two seconds after Start, using DestroyImmediate at the end of a
 * coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FruitSlice
{
    public class DestroyOnTime : MonoBehaviour
    {
        void Start()
        {
            StartCoroutine(death());
        }

        IEnumerator death()
        {
            yield return new WaitForSeconds(2);
            DestroyImmediate(gameObject);
        }
    }
}
