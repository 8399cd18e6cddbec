/*
 * Provides one shared instance of a component type T, taken from the loaded scenes or else built
 * from a prefab. Instance first checks a quitting flag. Then, under a lock, it reuses the cached
 * object, finds one in the scene, or loads and instantiates Singlton/<type name>.prefab through
 * the ResourceManager singleton, marking the result DontDestroyOnLoad. Awake reports a duplicate,
 * and OnDestroy raises the quitting flag. Each closed type T has its own copy of these static
 * fields.
 */
using UnityEngine;

/// <summary>
/// Singleton
/// </summary>
/// <typeparam name="T"></typeparam>
public class PrefabSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T s_instance;
    private static object s_lock = new object();
    private static bool s_applicationIsQuitting = false;

    public static T Instance
    {
        get
        {
            if (s_applicationIsQuitting)
            {
                Debug.LogWarning("[Singleton] Instance '" + typeof(T) +
                    "' already destroyed on application quit." +
                    " Won't create again - returning null.");
                // Once any T component has been destroyed, every later call lands here and returns
                // null for the rest of the run, because nothing resets the flag.
                return null;
            }

            lock (s_lock)
            {
                if (null == s_instance)
                {
                    s_instance = (T)FindObjectOfType(typeof(T));

                    if (null == s_instance)
                    {
                        // ToString gives the namespace-qualified name, so a class Foo in namespace
                        // Game loads Singlton/Game.Foo.prefab.
                        string AsserName = typeof(T).ToString();

                        var LoadObject = MonoSingleton<ResourceManager>.Instance.LoadAsset("Singlton/" + AsserName + ".prefab") as GameObject;

                        if (LoadObject)
                        {
                            GameObject NewObj = Instantiate(LoadObject) as GameObject;

                            s_instance = NewObj.GetComponent<T>();

                            if (null == s_instance)
                            {
                                Destroy(NewObj);
                                Debug.LogError("[Singleton] Instance '" + typeof(T) +
                             "' Reource prefab dosn't have singleton class, " +
                             "Can't create - returning null");
                                // s_instance is still null here, so null is returned and the next
                                // call tries the load again.
                                return s_instance;
                            }

                            NewObj.name = "(Singleton) " + AsserName;

                            //DDoL
                            DontDestroyOnLoad(NewObj);

                            Debug.Log("[Singleton] Instance '" + typeof(T) +
                                "' has Created");

                        }
                        else
                        {
                            Debug.LogError("[Singleton] Instance '" + typeof(T) +
                                "' Reource prefab not found, " +
                                "Can't create - returning null");
                        }
                    }
                    else
                    {
                        // A component found in the scene is also kept across scene loads, just as
                        // on the prefab path.
                        DontDestroyOnLoad(s_instance.gameObject);
                    }
                }
                return s_instance;
            }
        }
    }

    protected virtual void Awake()
    {
        // Calling Instance here can itself set the cache to this object through FindObjectOfType.
        // A second copy only logs an error and is not destroyed.
        if (this != Instance)
        {
            Debug.LogError("[Singleton] Instance '" + typeof(T) +
                "' Something went really wrong " +
                " - there should never be more than 1 singleton!" +
                " Reopenning the scene might fix it.");
        }
    }

    protected virtual void OnDestroy()
    {
        s_applicationIsQuitting = true;
    }
}
