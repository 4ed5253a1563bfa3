// One activity of the activity centre, as JsonUtil.GetActiveCenterData reads it from the server (written for this
// build; the original class was missing).
using System;

public class ActiveCenterBean
{
    public int Id;
    public string Url;
    public string SpriteName;
    public DateTime StartTime;
    public DateTime EndTime;
}
