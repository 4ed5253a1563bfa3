// One activity of the activity centre, as JsonUtil.GetActiveCenterData reads it from the server.
using System;

public class ActiveCenterBean
{
    public int Id;
    public string Url;
    public string SpriteName;
    public DateTime StartTime;
    public DateTime EndTime;
}
