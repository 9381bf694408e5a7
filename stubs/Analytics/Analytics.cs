// Stand-in for the Google Universal Analytics plug-in (Analytics): a plain one that sends nothing
// and writes each hit as one line through Debug.Log, so a run shows what was sent.
using UnityEngine;

public class Analytics
{
    public static GoogleUniversalAnalytics gua = new GoogleUniversalAnalytics();

    public static void changeScreen(string screenName)
    {
        Debug.Log("Analytics screen: " + screenName);
    }

    public static void sendEvent(string category, string action)
    {
        Debug.Log("Analytics event: " + category + " " + action);
    }
}

public class GoogleUniversalAnalytics
{
    public void sendEventHit(string category, string action, string label, int value)
    {
        Debug.Log("Analytics event: " + category + " " + action + " " + label + " " + value);
    }
}
