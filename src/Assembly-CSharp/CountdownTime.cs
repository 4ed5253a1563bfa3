/*
 * Shows the seconds left until a server-time target on a label, refreshing five times a second.
 * Subclasses set targetTime and override UpdateTimeUI and TimeIsOut to change the text and react
 * to expiry.
 */
using UnityEngine;

public class CountdownTime : MonoBehaviour
{
	public UILabel showTime;

	float timeTemp;
	
	public long targetTime;//目标时间，目标时间-当前时间变量
	
	public int timeTickSecond;//倒计时总时间
	
	public bool showHour;
	
	public virtual void OnEnable()
	{
		if(showTime == null)
		{
			showTime = GetComponent<UILabel>();
		}
		
		timeTemp = 0;
	}
	
	public virtual void OnDisable()
	{
	}
	
	public virtual void Update()
	{
		timeTemp -= Time.deltaTime;
		
		if(timeTemp < 0)
		{
			timeTemp = 0.2f;

			long currentTime = ServerTime.Instance.GetTime(false).currenttimemillis() / 1000;
			// Both sides are whole seconds: a target of 1000 at server second 940 leaves 60, which
			// is passed to UpdateTimeUI.
			long timeleft = targetTime - currentTime;
			
			if(timeleft > 0)
			{
				UpdateTimeUI((int)timeleft);
			}
			else
			{
				TimeIsOut();
			}
		}
	}
	
	
	public virtual void TimeIsOut()
	{
		if(showTime != null)
			showTime.text = "免费";
	}
	
	//子类显示额外信息的时候 需要重写更多显示方法
	public virtual void UpdateTimeUI(int leftTime)
	{
		if(showTime != null)
			showTime.text = Util.ToTimeMinutes(leftTime, showHour);
	}
}
