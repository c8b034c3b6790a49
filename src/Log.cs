using UnityEngine;

/// <summary>
/// The game's log: formats its message with the arguments given and writes it to the engine's console.
/// </summary>
public static class Log
{
    public static void Debug(string format, params object[] args)
    {
        UnityEngine.Debug.Log(Format(format, args));
    }

    public static void Warning(string format, params object[] args)
    {
        UnityEngine.Debug.LogWarning(Format(format, args));
    }

    public static void Error(string format, params object[] args)
    {
        UnityEngine.Debug.LogError(Format(format, args));
    }

    private static string Format(string format, object[] args)
    {
        return args.Length == 0 ? format : string.Format(format, args);
    }
}
