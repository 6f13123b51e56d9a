/*
 * Stops every PlayVLC found at Start, either on request, before quitting, or when the application
 * exits. The array is taken once at Start, so players created later are not stopped.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class QuitVLCHelper : MonoBehaviour
{
    private PlayVLC[] videos;

    private void Start()
    {
        videos = UnityEngine.Object.FindObjectsOfType<PlayVLC>();
    }

    public void QuitAllVideos()
    {
        foreach (var video in videos)
        {
            video.StopVideo();
        }
    }

    public void QuitApplication()
    {
        foreach (var video in videos)
        {
            video.StopVideo();
        }

        Application.Quit();
    }

    private void OnApplicationQuit()
    {
        foreach (var video in videos)
        {
            video.StopVideo();
        }
    }
}
