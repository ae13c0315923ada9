using UnityEngine;

/// <summary>
/// The game's logs, through the engine's Debug
/// </summary>
public static class TPDebug {
    public static void Log(object message, Object context = null) {
        Debug.Log(message, context);
    }
    public static void LogWarning(object message, Object context = null) {
        Debug.LogWarning(message, context);
    }
    public static void LogError(object message, Object context = null) {
        Debug.LogError(message, context);
    }
}
