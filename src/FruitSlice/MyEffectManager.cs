/*
 * Keeps one list of effect objects for each entry in ResPoolManager.Effects; the lists are created
 * in Start, which needs ResPoolManager.Init to have run first. It hands out the first inactive
 * object of a requested type by activating it, and takes objects back by deactivating them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FruitSlice
{
    /// <summary>
    /// 管理特效
    /// </summary>
    public class MyEffectManager : MonoBehaviour
    {
        public static MyEffectManager Instance;
        public List<GameObject>[] effectPools;
        public GameObject Go;
        void Awake()
        {
            Instance = this;
            Go = this.gameObject;
        }

        void Start()
        {
            effectPools = new List<GameObject>[ResPoolManager.Instance.Effects.Count];
            for (int i = 0; i < ResPoolManager.Instance.Effects.Count; i++)
            {
                effectPools[i] = new List<GameObject>();
            }
        }
        /// <summary>
        /// Returns null when no object of that type is inactive, including when its list is empty.
        /// type must be a valid index into effectPools.
        /// </summary>
        public GameObject GeteffectFromPool(int type)
        {
            foreach (GameObject effect in effectPools[type])
            {
                if (effect.activeSelf == false)
                {
                    effect.SetActive(true);
                    return effect;
                }
            }
            return null;
        }

        public void ReturneffectToPool(GameObject effect)
        {
            effect.SetActive(false);
        }
    }
}
