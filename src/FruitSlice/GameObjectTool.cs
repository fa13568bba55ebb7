/*
 * Extension helpers used by the game's scripts: toggling active state, setting a UI Text, finding
 * a child by name or path, getting a component or adding it when absent, and reparenting with a
 * local transform reset. Most helpers return quietly on a null GameObject; FindChildTran and both
 * GetOrAddComponent overloads expect a non-null one.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FruitSlice
{
    /// <summary>
    /// Game工具类
    /// </summary>
    public static class GameObjectTool
    {
        /// <summary>
        /// 设置物体的可见性
        /// </summary>
        /// <param name="go"> 目标物体</param>
        /// <param name="isVisible">可见性</param>
        public static void SetActiveSelf(this GameObject go, bool isVisible)
        {
            // Showing checks activeInHierarchy, so an object whose parent is hidden is still
            // switched on; hiding checks activeSelf, so it is switched off even then.
            if (go == null)
            {
                return;
            }
            if (isVisible == true)
            {
                if (go.activeInHierarchy== false)
                {
                    go.SetActive(true);
                }
            }
            else
            {
                if (go.activeSelf== true)
                {
                    go.SetActive(false);
                }
            }
        }

        public static void SetText(this Text note,string content)
        {
            // Unity's overloaded != treats a destroyed Text as null too, so setting text on a
            // torn-down UI does nothing.
            if (note!=null && note.gameObject!=null)
            {
                note.text = content;
            }
        }

        /// <summary>
        /// 查找一个UI物体下的某个子物体对象
        /// </summary>
        /// <param name="uiObj">UI物体对象</param>
        /// <param name="name">子物体</param>
        /// <returns></returns>
        public static Transform FindChildTran(this GameObject uiObj, string name)
        {
            // Transform.Find searches below this transform and accepts a slash path such as
            // "goodSprite/2"; uiObj must be non-null here.
            Transform tf = uiObj.transform.Find(name);
            GameObject go = tf != null ? tf.gameObject : null;

            return go != null ? go.transform : null;
        }

        /// <summary>
        /// 查找一个UI物体下的某个子物体对象
        /// </summary>
        /// <param name="uiObj">UI物体对象</param>
        /// <param name="name">子物体</param>
        /// <returns></returns>
        public static GameObject FindChildObj(this GameObject uiObj, string name)
        {
            if (null == uiObj)
            {
                return null;
            }

            Transform tfUI = uiObj.transform.Find(name);
            return tfUI != null ? tfUI.gameObject : null;
        }

        /// <summary>
        /// 获取/增加组件脚本
        /// </summary>
        /// <typeparam name="T">组件脚本</typeparam>
        /// <param name="obj">某一物体</param>
        /// <returns></returns>
        public static T GetOrAddComponent<T>(this GameObject obj) where T : Component
        {
            // The Unity null check also catches the placeholder returned for a missing component,
            // so a component is added only when none of type T is present.
            T component = obj.GetComponent<T>();
            if (component == null)
            {
                component = obj.AddComponent<T>();
            }
            return component;
        }

        /// <summary>
        /// 获取/增加组件脚本
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static Component GetOrAddComponent(this GameObject obj, System.Type type)
        {
            // Same rule as the generic overload, with the type chosen at run time.
            Component component = obj.GetComponent(type);
            if (component == null)
            {
                component = obj.AddComponent(type);
            }
            return component;
        }

        /// <summary>
        /// 查找指定类型子物体对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="uiObj"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static T GetChildUIScript<T>(this GameObject uiObj, string name)
        {
            if (uiObj != null)
            {
                // A null or empty name reads the component from uiObj itself; a missing child or
                // component gives default(T), which is null for reference types.
                Transform tf = string.IsNullOrEmpty(name) == true ? uiObj.transform : uiObj.transform.Find(name);
                if (tf != null)
                {
                    return tf.gameObject.GetComponent<T>();
                }
            }
            return default(T);
        }

        /// <summary>
        /// 重置父级节点并且设置新的节点
        /// </summary>
        /// <param name="obj">要设置父节点的物体</param>
        /// <param name="parentObj">父级节点</param>
        public static void SetParentAndReset(this GameObject obj, GameObject parentObj)
        {
            if (obj != null)
            {
                if (parentObj == null)
                {
                    // With no parent the object moves to the scene root, and the local values set
                    // below are then world values.
                    obj.transform.parent = null;
                }
                else
                {
                    obj.transform.SetParent(parentObj.transform);
                }
                // SetParent keeps the world position, so these resets are what put the object
                // exactly at the parent's origin with the parent's rotation and scale.
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                obj.transform.localRotation = Quaternion.identity;
            }
        }

        /// <summary>
        /// 增加子物体到父物体
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="go"></param>
        /// <returns></returns>
        public static GameObject AddChild(GameObject parent, GameObject go)
        {
            if (go == null)
            {
                return null;
            }
            if (parent == null)
            {
                return null;
            }
            // The clone, not go, is parented; go itself is left where it is.
            GameObject goInstantiate = GameObject.Instantiate(go);
            goInstantiate.SetParentAndReset(parent);
            goInstantiate.transform.localPosition = Vector3.zero;
            goInstantiate.transform.localScale = Vector3.one;
            goInstantiate.transform.localRotation = Quaternion.identity;
            return goInstantiate;
        }
    }
}
