// Stand-in for the Flurry analytics plug-in wrapper (FlurryManager): writes each event to the log.
using UnityEngine;

public class FlurryManager
{
    public static void LogEventWithPara(string eventName, string value, string key)
    {
        Debug.Log("Flurry: " + eventName + " " + key + "=" + value);
    }
}
