/*
 * Counts down to the next midnight of server time. On reaching it, it shows zero and broadcasts
 * REFRESH_SLOT_TIME once, which makes this countdown and the others listening to that message
 * reload their targets.
 */
using System;
using UnityEngine;

public class RankCountdownTime : CountdownTime
{
	public RankCountdownTime()
	{
	}

	private bool BroadcastIsSend;
	public override void OnEnable()
	{
		base.OnEnable();
		
		RefreshData();
		
		Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_SLOT_TIME.ToString(), RefreshData);
	}
	
	public override void OnDisable()
	{
		base.OnDisable();
		
		Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_SLOT_TIME.ToString(), RefreshData);
	}
	
	private void RefreshData()
	{
		timeTickSecond = 86400;
		
		long timeOut = 0;
		DateTime time2 = ServerTime.Instance.GetTime(false);
		DateTime midnight = new DateTime(time2.Year, time2.Month, time2.Day);
		timeOut = midnight.currenttimemillis() / 1000;
		// The start of the server day plus 86400 seconds is the next midnight; at 15:30 that
		// leaves 30600 seconds.
		targetTime = timeTickSecond + timeOut;
	}
	
	public override void TimeIsOut()
	{
		showTime.text = Util.ToTimeMinutes(0, showHour);
		if(!BroadcastIsSend)
		{
			Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_SLOT_TIME.ToString());   	//时间到了刷新一次
			BroadcastIsSend = true;
		}
	}
	
	//子类显示额外信息的时候 需要重写更多显示方法
	public override void UpdateTimeUI(int leftTime)
	{
		showTime.text = Util.ToTimeMinutes(leftTime, showHour);
		BroadcastIsSend = false;
	}
}
