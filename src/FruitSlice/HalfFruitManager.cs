/*
 * Pools the cut halves, keyed by their index in ResPoolManager.HalfFriuts. CreateEffect takes a
 * fruit index i, places halves 2i and 2i+1 at the cut fruit and pushes them apart with random
 * impulses, so HalfFriuts must hold two entries per fruit, in fullFriuts order. Start preloads one
 * inactive copy of each half; more are created on demand, and HalfFruit hands them back once off
 * screen.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FruitSlice
{
    public class HalfFruitManager : MonoBehaviour
    {
        private static HalfFruitManager mInstance;
        public static HalfFruitManager Instance
        {
            get
            {
                // Created lazily under AllMap on first read, in the same way as
                // FruitManager.Instance.
                if (mInstance == null)
                {
                    GameObject g = new GameObject("HalfFruitManager");
                    g.transform.SetParent(GameObject.Find("AllMap").transform);
                    mInstance = g.GetOrAddComponent<HalfFruitManager>();
                }
                return mInstance;
            }
        }



        //使用对象池管理水果的不同部分
        Dictionary<int, List<GameObject>> objects;

        public void MyAwake()
        {
        }

        private void Start()
        {
            objects = new Dictionary<int, List<GameObject>>();

            for (int i = 0; i < ResPoolManager.Instance.HalfFriuts.Count; i++)
            {

                AddObjectToPool(i);
            }
        }

        /// <summary>
        /// 获取水果一部分
        /// </summary>
        /// <param name="id">半个水果的下标</param>
        /// <returns></returns>
        public GameObject GetObjectFromPool(int id)
        {
            // objects is built in Start, so this must not run before Start.
            List<GameObject> pool = GetObjectList(id);
            foreach (GameObject fruit in pool)
            {
                if (!fruit.activeSelf)
                {
                    fruit.SetActive(true);

                    return fruit;
                }
            }
            //如果没有找到就新建一个。 
            AddObjectToPool(id);
            // After one inactive copy is added, the recursive call finds it, so recursion goes
            // only one level deep.
            return GetObjectFromPool(id);

        }
        private List<GameObject> GetObjectList(int id)
        {
            if (!objects.ContainsKey(id))
            {
                objects.Add(id, new List<GameObject>());
            }
            return objects[id];
        }
        private void AddObjectToPool(int id)
        {
            GameObject go = GameObject.Instantiate(ResPoolManager.Instance.HalfFriuts[id]);
            GameObjectTool.SetParentAndReset(go, this.gameObject);
            go.AddComponent<HalfFruit>().type = id;
            // Deactivated before it joins the pool, so GetObjectFromPool sees it as free.
            go.SetActive(false);
            GetObjectList(id).Add(go);
        }

        /// <summary>
        /// 隐藏半个水果
        /// </summary>
        /// <param name="half"></param>
        public void ReturnHalfFruitToPool(GameObject half)
        {
            // Back under the manager with a zeroed local transform, ready for the next
            // CreateEffect to place it.
            GameObjectTool.SetParentAndReset(half, this.gameObject);
            half.SetActive(false);

        }

        /// <summary>
        /// 生成切开后的两半水果
        /// </summary>
        /// <param name="h1">为半个水果的下标</param>
        /// <param name="other">为水果</param>
        public void CreateEffect(int h1, Transform other)
        {
            GameObject res1 = GetObjectFromPool(h1 * 2);
            res1.transform.position = new Vector3(other.transform.position.x, other.transform.position.y, other.transform.position.z);
            // GetOrAddComponent gives the same body on reuse, so the velocity left over from the
            // last cut is cleared before the new impulse.
            res1.GetOrAddComponent<Rigidbody>().velocity = Vector3.zero;
            // Integer Random.Range excludes 11, so the spin about z is 0 to 10 rad/s.
            res1.GetOrAddComponent<Rigidbody>().angularVelocity = new Vector3(0, 0, Random.Range(0, 11));
            // The left half gets x in [-2, 0.1] and the right half x in [0.1, 2], both with 3 to 8
            // upward; a Rigidbody added here uses gravity by default, so the halves arc and fall.
            res1.GetOrAddComponent<Rigidbody>().AddForce(new Vector3(Random.Range(-2f, 0.1f), Random.Range(3f, 8f), 0), ForceMode.Impulse);
            GameObject res2 = GetObjectFromPool(h1 * 2 + 1);
            res2.transform.position = new Vector3(other.transform.position.x, other.transform.position.y, other.transform.position.z);
            res2.GetOrAddComponent<Rigidbody>().velocity = Vector3.zero;
            res2.GetOrAddComponent<Rigidbody>().angularVelocity = new Vector3(0, 0, Random.Range(0, 11));
            res2.GetOrAddComponent<Rigidbody>().AddForce(new Vector3(Random.Range(0.1f, 2f), Random.Range(3f, 8f), 0), ForceMode.Impulse);
        }

    }
}
