// Stand-in for the analytics plug-in: each hit is logged instead of sent.
using UnityEngine;

public class Analytics
{
    public static readonly Analytics gua = new Analytics();

    public void sendAppScreenHit(string screenName)
    {
        Debug.Log("Analytics screen: " + screenName);
    }

    public void sendEventHit(string eventCategory, string eventAction)
    {
        Debug.Log("Analytics event: " + eventCategory + " / " + eventAction);
    }
}
