using UnityEngine;

public class ILog : object
{
    private const bool IS_DEBUG = true;
    public static bool SHOW_BANNER = true;
    public static bool SHOW_INTERSTITIAL = true;
    public ILog()
    {
        return;
    }

    /// <summary>
    /// Writes every message to the Unity console; nothing in this method checks IS_DEBUG.
    /// </summary>
    public static void d(string msg)
    {
        Debug.Log(msg);
        return;
    }
}
