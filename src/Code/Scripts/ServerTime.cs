// The game's clock (written for this build; the original class was missing): the date and time that daily resets,
// cooldowns and mail ages read. It is the device clock of the engine stand-in, which runs and tests may set.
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

    // Every caller that passes the flag passes false; what true meant is not known, so it is not used.
    public DateTime GetTime(bool flag = false)
    {
        return Engine.Now;
    }
}
