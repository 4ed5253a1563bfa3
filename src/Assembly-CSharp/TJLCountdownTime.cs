/*
 * Shows a ten-minute cooldown per TJLType, ending 600 seconds after a start time read from saved
 * data under Pref_Key.TJLCoolDownTime followed by the type number. On expiry it clears the label,
 * sets timeisout and broadcasts REFRESH_SLOT_TIME once.
 */
using UnityEngine;

public class TJLCountdownTime : CountdownTime
{
	public int TJLType;//图鉴类型

	private bool BroadcastIsSend;
	
	public bool timeisout;
	private void Start()
	{
		// Hidden when GetTJLTypeCount reports nothing for this type; disabling also runs
		// OnDisable, which drops the listener.
		if(GameRunningData.GetTJLTypeCount(TJLType) <= 0)
		{
			gameObject.SetActive(false);
		}
	}
	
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
	
	public void RefreshData()
	{
		timeTickSecond = 600;
		
		long timeOut = 0;

		timeOut = GameRunningData.LoadData<long>(Pref_Key.TJLCoolDownTime.ToString() + TJLType, 0);
		
		targetTime = timeTickSecond + timeOut;
	}
	
	public override void TimeIsOut()
	{
		showTime.text = string.Empty;
		
		if(!BroadcastIsSend)
		{
			Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_SLOT_TIME.ToString());   	//时间到了刷新一次
			BroadcastIsSend = true;
		}
		
		timeisout = true;
	}
	
	//子类显示额外信息的时候 需要重写更多显示方法
	public override void UpdateTimeUI(int leftTime)
	{
		showTime.text = Util.ToTimeMinutes(leftTime, showHour);
		BroadcastIsSend = false;
		
		timeisout = false;
	}
}
