using UnityEngine;

/// <summary>
/// A MonoBehaviour of which the scene holds one: Instance is the scene's T, else a new object with T added.
/// </summary>
public class UnitySingleton<T> : MonoBehaviour where T : Component
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
                if (_instance == null)
                    _instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return _instance;
        }
    }
}
