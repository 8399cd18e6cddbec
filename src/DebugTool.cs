/*
 * Wraps callbacks in optional exception logging and builds diagnostic strings for the Unity
 * console. The static enableTryCatch flag is false by default and is shared by both TryCatch
 * overloads. When it is off they call fun directly and let any exception reach the caller. When it
 * is on they catch the exception, log its stack frames and run the finish callback. GetTimestamp
 * supplies the prefix for the first overload's error line, and the GetAllPropertyValue pair turn
 * an object's public fields and properties into one line.
 */
using UnityEngine;
using System;
using System.Reflection;
using System.Linq;
using System.Text;
using System.Collections.Generic;

public class DebugTool
{
    public static bool enableTryCatch = false;

    /// <summary>
    /// Runs fun directly unless enableTryCatch is set. With it set, an exception is caught, its
    /// message and frames are logged as an error and finishEvent is invoked. A null fun does nothing.
    /// </summary>
    public static void TryCatch(Action fun, Action finishEvent = null)
    {

        if (fun == null)
            return;

        if (enableTryCatch)
        {
            try
            {
                fun();
            }
            catch (Exception E)
            {
                // The true argument asks for file names and line numbers; frames without that
                // information print an empty File and a Line of 0.
                System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(E, true);

                System.Text.StringBuilder LogData = new StringBuilder();

                LogData.AppendFormat("{0} Msg={1}", GetTimestamp(), E.Message);

                for (int j = 0; j < st.FrameCount; j++)
                {
                    System.Diagnostics.StackFrame frame = st.GetFrame(j);
                    LogData.AppendFormat(" File={0} , Line={1} , Method={2}\n",
                        frame.GetFileName(), frame.GetFileLineNumber(), frame.GetMethod());
                }

                Debug.LogError(LogData.ToString());

                // Runs only after a caught exception, never after fun returns normally.
                if (finishEvent != null)
                    finishEvent();
            }
        }
        else
        {
            fun();
        }
    }

    /// <summary>
    /// Unlike the first overload, this one logs each frame as its own warning and leaves out the
    /// exception message. It hands the exception itself to finishEvent so the caller can inspect
    /// it.
    /// </summary>
    public static void TryCatch(Action fun, Action<Exception> finishEvent)
    {

        if (fun == null)
            return;

        if (enableTryCatch)
        {
            try
            {
                fun();
            }
            catch (Exception E)
            {
                System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(E, true);

                for (int j = 0; j < st.FrameCount; j++)
                {
                    System.Diagnostics.StackFrame frame = st.GetFrame(j);
                    Debug.LogWarning(string.Format("{0} , {1} , {2}",
                        frame.GetFileName(), frame.GetFileLineNumber(), frame.GetMethod()));
                }


                if (finishEvent != null)
                    finishEvent(E);
            }
        }
        else
        {
            fun();
        }
    }

    /// <summary>
    /// Adds a fixed eight hours to UTC instead of using the machine's time zone, so UTC
    /// 23:30:00.000 prints as 07:30:00.000 of the next day, in the form [yy-MM-dd HH:mm:ss.fff].
    /// </summary>
    public static string GetTimestamp()
    {
        DateTime now = System.DateTime.UtcNow;
        return now.AddHours(8).ToString("[yy-MM-dd HH:mm:ss.fff]");
    }

    /// <summary>
    /// DebugTool.GetAllPropertyValue(TestData);
    /// </summary>
    /// <returns>The all property value.</returns>
    /// <param name="_Object">Object.</param>
    /// <typeparam name="T">The 1st type parameter.</typeparam>
    public static string GetAllPropertyValue<T>(T _Object)
    {
        // Reflects on T, not on the runtime type, so members declared only on a derived class of
        // the passed value are left out.
        System.Collections.Generic.List<PropertyInfo> _PropertysList = new System.Collections.Generic.List<PropertyInfo>(typeof(T).GetProperties());
        // Sorting by name keeps the output order stable, since the order GetProperties returns is
        // not guaranteed.
        _PropertysList.Sort((x, y) => x.Name.CompareTo(y.Name));

        System.Collections.Generic.List<FieldInfo> _FieldList = new System.Collections.Generic.List<FieldInfo>(typeof(T).GetFields());
        _FieldList.Sort((x, y) => x.Name.CompareTo(y.Name));

        // Each field entry writes the field type's IsGenericType flag directly before the value,
        // so an int field Count holding 5 prints as Count: False5. With no fields this part is
        // just " .".
        string TestB = string.Join("; ", _FieldList.Select(x => x.Name + ": " + x.FieldType.IsGenericType + x.GetValue(_Object)).ToArray()) + " .";

        // GetValue with a null index throws for indexer properties, so a type with an indexer
        // cannot be dumped this way.
        string TestA = string.Join("; ", _PropertysList.Select(x => x.Name + ": " + x.GetValue(_Object, null)).ToArray()) + " .";

        return TestB + TestA;
    }

    public static string GetAllPropertyValue(object _Object)
    {
        // Reads the runtime type of _Object, so a null argument throws here before any text is
        // built.
        System.Collections.Generic.List<FieldInfo> _FieldList = new List<FieldInfo>(_Object.GetType().GetFields());
        _FieldList.Sort((x, y) => x.Name.CompareTo(y.Name));

        System.Collections.Generic.List<PropertyInfo> _PropertysList = new List<PropertyInfo>(_Object.GetType().GetProperties());
        _PropertysList.Sort((x, y) => x.Name.CompareTo(y.Name));

        string TestB = string.Join("; ", _FieldList.Select(x => x.Name + ": " + x.FieldType.IsGenericType + x.GetValue(_Object)).ToArray()) + " .";

        string TestA = string.Join("; ", _PropertysList.Select(x => x.Name + ": " + x.GetValue(_Object, null)).ToArray()) + " .";

        return TestB + TestA;
    }
}
