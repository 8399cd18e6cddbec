using System.Collections;
using UnityEngine;

/// <summary>
/// Runs the update tasks' IEnumerators as coroutines for plain (non-MonoBehaviour) classes, on a
/// runner object that survives scene loads.
/// </summary>
public static class TeldatiaThread
{
    private class Runner : MonoBehaviour
    {
    }

    private static Runner s_runner;

    public static void InitTeldatiaThread()
    {
        if (null == s_runner)
        {
            GameObject runnerObject = new GameObject("TeldatiaThread");
            Object.DontDestroyOnLoad(runnerObject);
            s_runner = runnerObject.AddComponent<Runner>();
        }
    }

    public static Coroutine Start(IEnumerator routine)
    {
        InitTeldatiaThread();
        return s_runner.StartCoroutine(routine);
    }
}
