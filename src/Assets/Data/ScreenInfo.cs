using UnityEngine;

// Transient on-screen messages, written to the log.
public static class ScreenInfo
{
    public static void AddInfo(string message)
    {
        // Nothing is drawn; the message only reaches the Unity log.
        Debug.Log(message);
    }
}
