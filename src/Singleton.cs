using UnityEngine;

/// <summary>
/// Lazy scene singleton: uses an existing component of type T, or creates a new GameObject with
/// one.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T _instance;
    public static T Instance
    {
        get
        {
            // 因为Unity的特殊性,最好确保只有单线程调用单件..所以:
            // a) 不用担心对象的多线程创建
            // b) 不用担心 applicationIsQuitting 线程安全问题
            if (applicationIsQuitting)
                return null;
            lock (_lock)
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType(typeof(T)) as T;
                    if (_instance == null)
                    {
                        GameObject singleton = new GameObject();
                        _instance = singleton.AddComponent<T>();
                        // The created object is named after the type to make it easy to find in
                        // the hierarchy.
                        singleton.name = "(singleton) " + typeof(T).ToString();
                    }
                }

                return _instance;
            }
        }
    }
    private static object _lock = new object();
    private static bool applicationIsQuitting = false;

    // Set on quit, so a destroy handler that reads Instance then gets null instead of a new object.
    void OnApplicationQuit()
    {
        applicationIsQuitting = true;
    }
}
