/*
 * Returns the cached component, or, when none exists or it was destroyed, adds one to a new
 * GameObject and caches it.
 */
using UnityEngine;

public class SelfInitialExample : MonoBehaviour
{
    public SelfInitialExample()
    {
    }

    private static SelfInitialExample mInstance;
    public static SelfInitialExample Instance
    {
        get
        {
            if (mInstance)
                return mInstance;
            else
                return mInstance = new GameObject("MyClassContainer").AddComponent<SelfInitialExample>();
        }
    }


}
