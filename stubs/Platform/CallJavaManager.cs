// Stand-in for the Android device bridge (not the Java side): Exit quits, music is on, and the calls that only a
// device would act on (more games, push notifications, the pause ad) are recorded in Calls and do nothing else.
using System;
using System.Collections.Generic;
using UnityEngine;

public class CallJavaManager
{
    public static CallJavaManager Instance = new CallJavaManager();

    /// <summary>Stand-in only: the recorded calls in order, written as "Name(arg, arg)".</summary>
    public readonly List<string> Calls = new List<string>();

    public void Exit()
    {
        Application.Quit();
    }

    /// <summary>The device's music setting: 1 on, 0 muted.</summary>
    public int isMusicOn()
    {
        return 1;
    }

    public void More()
    {
        Calls.Add("More()");
    }

    public void SetPushSwitch(int on)
    {
        Calls.Add("SetPushSwitch(" + on + ")");
    }

    public void SetPushTime(int id, int minutes, string title, string text)
    {
        Calls.Add("SetPushTime(" + id + ", " + minutes + ", " + title + ", " + text + ")");
    }

    public void ShowBaiduPause()
    {
        Calls.Add("ShowBaiduPause()");
    }

    /// <summary>The environment variable GAME_VERSION_NAME, else "1.0".</summary>
    public string getVersionName()
    {
        string name = Environment.GetEnvironmentVariable("GAME_VERSION_NAME");
        return string.IsNullOrEmpty(name) ? "1.0" : name;
    }

    public string GetTDAppChannel()
    {
        return "default";
    }
}
