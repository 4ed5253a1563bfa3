/*
 * Counts down to the next free draw for one slot. The start time is kept in saved game data, and
 * the target is that start plus SlotControler.FreeSlotOneTime seconds. Each expiry broadcasts
 * REFRESH_SLOT_TIME once, which makes every listener reload its target.
 */
using UnityEngine;

public class OneSlotCountdownTime : CountdownTime
{
	public HudButton slotHudButton;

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
		timeTickSecond = SlotControler.FreeSlotOneTime;
		
		long timeOut = GameRunningData.LoadData<long>(Pref_Key.FreeSlot_One_New.ToString(), 0);
		
		// With no saved start, the current server second is stored and used, so the wait begins
		// now.
		if(timeOut <= 0)
		{
			GameRunningData.SaveData(Pref_Key.FreeSlot_One_New.ToString(), ServerTime.Instance.GetTime(false).currenttimemillis() / 1000);
			timeOut = ServerTime.Instance.GetTime(false).currenttimemillis() / 1000;
		}


		targetTime = timeTickSecond + timeOut;
	}
	
	public override void TimeIsOut()
	{
		if(slotHudButton != null && slotHudButton.lockFlag)
		{
			showTime.text = "      尚未解锁";
		}
		else
		{
			showTime.text = "      免费抽取";
		}

		// UpdateTimeUI clears the flag again once time remains, which allows one broadcast per
		// expiry.
		if(!BroadcastIsSend)
		{
			Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_SLOT_TIME.ToString());   	//时间到了刷新一次
			BroadcastIsSend = true;
		}
	}
	
	//子类显示额外信息的时候 需要重写更多显示方法
	public override void UpdateTimeUI(int leftTime)
	{
		
		if(slotHudButton != null && slotHudButton.lockFlag)
		{
			showTime.text = "      尚未解锁";
		}
		else
		{
			showTime.text = Util.ToTimeMinutes(leftTime, showHour) + " 后免费";
			BroadcastIsSend = false;
		}
	}
}
