/*
 * Runs a ten-second bonus countdown after StartTimeCount, measured against the battle's play time.
 * It shows the seconds left to two decimals and drains the given boss life bar in step. Once ten
 * seconds pass, it latches extraReward_TimeOut and stops updating.
 */
using UnityEngine;

public class GoldLevel_ExtraTime : MonoBehaviour
{
	public UILabel Number;
	
	private float goldLevel_finalTime = 10;
	private float goldLevel_finalTimeTemp;
	private float goldLevel_LastPlayTime;
	
	public bool extraReward_TimeOut;
	
	private LifeBar bossBlood;
	
	// Use this for initialization
	void Start ()
	{
		Number.text = "10";
		gameObject.SetActive(false);
		
		extraReward_TimeOut = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (extraReward_TimeOut)
			return;
		
		// This tests the elapsed value from the previous frame, so the frame that reaches ten
		// still shows 0 before the flag is set.
		if (goldLevel_finalTimeTemp >= goldLevel_finalTime) 
		{
			extraReward_TimeOut = true;
			return;
		}
		
		goldLevel_finalTimeTemp = BattleScene.Instance.PlayTime - goldLevel_LastPlayTime;
		float leftTime;
		// An elapsed time of 3.456 leaves 6.544, shown as 6.54, and the bar is set to 6.54 / 10 =
		// 0.654.
		leftTime = Mathf.Clamp (goldLevel_finalTime - goldLevel_finalTimeTemp , 0 ,goldLevel_finalTime);
		decimal t = decimal.Round(decimal.Parse(leftTime.ToString()), 2);
		Number.text = t.ToString();
		
		bossBlood.UpdateLifeBar((float)t / goldLevel_finalTime);
	}
	
	public void StartTimeCount(LifeBar _bossBlood)
	{
		AudioManager.Instance.PlayMusic(AudioManager.ExtraRewardFilePath, 0);
		
		bossBlood = _bossBlood;
		bossBlood.UpdateLifeBar(1);
		
		goldLevel_LastPlayTime = BattleScene.Instance.PlayTime;
		
		BattleUIController.Instance.questInfo.gameObject.SetActive(false);
	
		gameObject.SetActive(true);
	}
}
