// The game's clock: the date and time that daily resets, cooldowns and mail ages read, from the device's clock.
using System;
using UnityEngine;

public class ServerTime
{
    private static ServerTime _instance;

    public static ServerTime Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ServerTime();
            }
            return _instance;
        }
    }

    public DateTime GetTime(bool flag = false)
    {
        return Engine.Now;
    }
}
