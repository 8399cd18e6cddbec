using UnityEngine;

/// <summary>
/// Singleton of the managers: uses an existing T from the loaded scenes, otherwise creates a
/// GameObject named after T and adds T to it. Either way the object survives scene loads.
/// </summary>
/// <typeparam name="T"></typeparam>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T s_instance;

    public static T Instance
    {
        get
        {
            if (null == s_instance)
            {
                // T's own Awake may read Instance while AddComponent runs; FindObjectOfType then
                // finds the component being added.
                s_instance = (T)FindObjectOfType(typeof(T));

                if (null == s_instance)
                {
                    s_instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }

                DontDestroyOnLoad(s_instance.gameObject);
            }
            return s_instance;
        }
    }

    public static T GetInstance()
    {
        return Instance;
    }

    protected virtual void OnDestroy()
    {
        if (s_instance == this)
        {
            s_instance = null;
        }
    }
}
