// Stand-in for the video-ad service: the ad counts as watched to its end.
using System;
using UnityEngine;

public class VideoAdHandler
{
    public static readonly VideoAdHandler instance = new VideoAdHandler();

    public void ShowAdvertisement(Action onFinished)
    {
        Debug.Log("Video ad played");
        onFinished();
    }
}
