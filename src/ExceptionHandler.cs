/*
 * Subscribes to Unity's log stream when the component starts and re-logs each exception as an
 * error with its stack trace.
 */
using UnityEngine;

public class ExceptionHandler : MonoBehaviour
{
    private void Start()
    {
        Application.logMessageReceived += HandleException;
    }
    private void HandleException(string condition, string stackTrace, LogType type)
    {
        // All other log types pass through unchanged.
        if( type == LogType.Exception )
            Debug.LogError("(HandleException) " + type + ": " + condition + "\n" + stackTrace);
    }
}
