// Stand-in for the GoogleAnalyticsV3 analytics client: each call is only logged.
using UnityEngine;

public class GoogleAnalyticsV3
{
    public void LogScreen(string title)
    {
        Debug.Log("Analytics screen: " + title);
    }

    public void LogEvent(string category, string action, string label, long value)
    {
        Debug.Log("Analytics event: " + category + " / " + action + " / " + label + " / " + value);
    }
}
