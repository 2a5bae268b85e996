/*
 * Stand-in for the analytics plug-in (no analytics service here, and not the plug-in's code): the
 * scene's object sets the static instance when it wakes, and each screen and event is printed.
 */
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
    public static GoogleAnalytics instance;

    private void Awake() { instance = this; }

    public void LogScreen(string title) { Debug.Log("Analytics screen: " + title); }
    public void LogEvent(string category, string action) { Debug.Log("Analytics event: " + category + " / " + action); }
}
