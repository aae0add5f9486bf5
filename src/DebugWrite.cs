/*
 * Passes a message straight to Debug.Log.
 */
using UnityEngine;

//日志输出
public static class DebugWrite
{
    public static void Log(object message)
    {
        Debug.Log(message);
    }
}
