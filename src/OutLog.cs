/*
 * Routes Unity log messages back through its own Log method and offers a per-component version of
 * the exception-catching wrapper. Setting receiveMessage attaches HandleLog to
 * Application.logMessageReceived or detaches it. HandleLog re-logs each message and, for errors
 * and exceptions, also logs the stack trace. LogUpdate flushes, and can close, the StreamWriter
 * held in _debugWriter.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class OutLog : MonoBehaviour
{
    StreamWriter _debugWriter;
    List<string> _lines = new List<string>();
    bool _receiveMessage;
    bool _handlingLog;
    public string assignFileName = string.Empty;
    public bool display;
    public bool enableTryCatch;

    /// <summary>
    /// Always removes the handler before adding it again, so setting true twice still leaves a
    /// single subscription.
    /// </summary>
    public bool receiveMessage {
        set {
            _receiveMessage = value;
            Application.logMessageReceived -= HandleLog;
            if (_receiveMessage)
                Application.logMessageReceived += HandleLog;
        }
    }

    /// <summary>
    /// Log input string.
    /// </summary>
    /// <param name="log"> input string.</param>
    /// <param name="forceLog"> Ignore debug flag.</param>
    public void Log(string log, int level = 0, bool forceLog = false)
    {
        // Any nonzero level, including the 2 used for exceptions, goes out as a warning.
        if (level == 0)
            Debug.Log(log);
        else
            Debug.LogWarning(log);
    }

    /// <summary>
    /// Update Log String.
    /// </summary>
    private void InvokeUpdate()
    {
        LogUpdate(false);
    }

    public void LogUpdate(bool close = false)
    {
        // Does nothing until a writer has been assigned to _debugWriter.
        if (_debugWriter == null)
            return;

        _debugWriter.Flush();
        if (close)
            _debugWriter.Close();
    }

    void HandleLog(string logString, string stackTrace, LogType type)
    {
        // Log calls Debug.Log, which raises logMessageReceived again and re-enters this handler.
        // The flag drops that nested call, so each message is echoed once instead of looping
        // without end.
        if (_handlingLog)
            return;
        _handlingLog = true;
        try {
            Log(logString, 0, true);
            if (type == LogType.Error)
                Log(stackTrace, 1, true);
            else if (type == LogType.Exception)
                Log(stackTrace, 2, true);
        } finally {
            _handlingLog = false;
        }
    }

    /// <param name="fun">Fun.</param>
    /// <param name="finishEvent">Finish event.</param>
    public void TryCatch(System.Action fun, System.Action finishEvent = null)
    {
        if (fun == null)
            return;
        // Reads this component's own enableTryCatch field, not the static one on DebugTool.
        if (enableTryCatch) {
            try {
                fun();
            } catch (System.Exception E) {
                var st = new System.Diagnostics.StackTrace(E, true);

                for (int j = 0; j < st.FrameCount; j++) {
                    var frame = st.GetFrame(j);
                    // Frames go through Log at level 0, so while receiveMessage is on, HandleLog
                    // echoes each of them as well.
                    Log(string.Format("{0} , {1} , {2}",
                        frame.GetFileName(), frame.GetFileLineNumber(), frame.GetMethod()));
                }

                if (finishEvent != null)
                    finishEvent();
            }
        } else {
            fun();
        }
    }

}
