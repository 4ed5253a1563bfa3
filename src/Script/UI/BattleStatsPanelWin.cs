/*
 * Shows the victory results panel and applies the rewards for the level that was just won.
 * OnEnable reads the pre-battle level and experience. Show then grants gold and experience,
 * doubled for VIP, and reads the same keys again. The before-and-after comparison therefore relies
 * on OnEnable having run first. Show also merges the earned stars into the saved scores, rolls
 * random loot through RandomLoot and saves. PanelDownFinish later fills the quest texts and starts
 * AnimResultUI. That coroutine counts the numbers up, replays the experience bar from the
 * pre-battle values, reveals stars, chests and loot, and ends in ShowTouch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class BattleStatsPanelWin : MonoBehaviour {

	public UILabel coinLabel;
	public UILabel expLabel;
	public UILabel playerLevel;
	public UILabel playerExp;
	public UISlider playerExpBar;
	
	public UILabel scoreTarget1;
	public UILabel scoreTarget2;
	public UILabel scoreTarget3;
	public Transform scoreIcons;
	public Transform lootPos;
	public LootFragmentUI lootFragmentUI;
	public Transform baoXiangEffect;
	
	/// <summary>
	/// Base gold and experience from the reward table, before the VIP multiplier; AnimResultUI
	/// counts up to these and then to twice them for VIP.
	/// </summary>
	protected int baseRewardGold;
	int baseRewardExperience;
	
	bool mIsVip;
	
	protected LevelData levelData;
	protected int score = 0;
	/// <summary>
	/// Star flags of this run, one per score target; Show merges them per level and AnimResultUI
	/// reveals one icon for each true flag.
	/// </summary>
	protected bool[] scores;


	/// <summary>
	/// Pre values come from OnEnable and cur values from Show after the reward is granted;
	/// mCurUpgradeExp is the experience row for the current level, used to fill the bar.
	/// </summary>
	int mPrePlayerLevel;
	int mCurPlayerLevel;
	int mPrePlayerExp;
	int mCurPlayerExp;
	int mCurUpgradeExp;
	/// <summary>
	/// True when any hero fragment, weapon fragment or loot gold was rolled; it gates the chest
	/// animation and the reveal of the loot panel.
	/// </summary>
	bool mLootFragment;

	/// <summary>
	/// Reward multiplier set in Show: 2 for VIP players, 1 otherwise.
	/// </summary>
	int _VipRewardTime = 0;
	
	int mLootLotteryAmount;
	
	/// <summary>
	/// Set in Show when a normal or hard level beyond the saved progress is cleared; RandomLoot
	/// then guarantees at least one roll and a fragment.
	/// </summary>
	bool newHardLevelFlag = false;

	public virtual void OnEnable() {
		mPrePlayerExp = GameRunningData.LoadData(Pref_Key.Player_Experience.ToString(), 0);
		mPrePlayerLevel = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1);

		// Hides every star icon and resets both counters and the experience bar to the pre-battle
		// state, so a reused panel starts clean.
		scoreIcons.SetChildActive(string.Empty);
		coinLabel.text = "0";
		expLabel.text = "0";
		SetExpUI(0);
	}

	public void Show(bool[] _scores) {
		newHardLevelFlag = false;
		scores = _scores;
		for(int i=0;i<_scores.Length;i++){
			score += _scores[i]?1:0;
		}
		levelData = BattleScene.Instance.levelData;
		if (levelData.Type == (int)Level_Type.Level_TJL) {
			// Digit type of the ladder level, e.g. Id 1234 gives 1234 % 1000 = 234, then 234 / 100
			// = 2; the run count for that type is lowered by one and the cooldown start is stored
			// in seconds.
			int TJLTypeID = levelData.Id % 1000 / 100;
			GameRunningData.SaveTJLTypeCountData(TJLTypeID, -1);
			GameRunningData.SaveData(Pref_Key.TJLCoolDownTime.ToString() + TJLTypeID, DateTimeExtension.currenttimemillis(ServerTime.Instance.GetTime(false)) / 1000);	
		}
		else if(levelData.Type == (int)Level_Type.Level_hard)
		{
			GameRunningData.SaveHardLevelCount(levelData.Id, -1);
		}
		mIsVip = GameRunningData.LoadData(Pref_Key.HasVIP.ToString(), false);
		// VIP only doubles what is granted here; the table values stay in baseRewardGold and
		// baseRewardExperience for the animation.
		_VipRewardTime = mIsVip ? 2 : 1;
		// 根据关卡类型和星级显示数据
		LevelRewardData levelRewardData = null;
		if (levelData.Type == (int)Level_Type.Level_TJL) {
			levelRewardData = null;
			foreach (LevelRewardData lrd in DataManager.LevelRewads.Objects) {
				if (lrd.LevelId == levelData.Id) {
					levelRewardData = lrd;
					break;
				}
			}
		} else {
			levelRewardData = null;
			// Both branches take the first reward entry whose LevelId equals the level Id; without
			// one, nothing is granted, saved or rolled.
			foreach (LevelRewardData lrd in DataManager.LevelRewads.Objects) {
				if (lrd.LevelId == levelData.Id) {
					levelRewardData = lrd;
					break;
				}
			}
		}
		if (levelRewardData == null)
		{
			Debug.LogError(string.Format("Can't find reward data, level: {0}, score: {1}", levelData.Id, score));
			return;
		}

		baseRewardGold = levelRewardData.Gold;
		baseRewardExperience = levelRewardData.Experience;
		GameRunningData.Instance.GoldSize += baseRewardGold * _VipRewardTime;
		Util.GetItem(Item_Type.Experience, 0, baseRewardExperience * _VipRewardTime, false);
		
		// Read back after Util.GetItem has added the experience, so these hold the post-reward
		// level and experience for the level-up check.
		mCurPlayerExp = GameRunningData.LoadData(Pref_Key.Player_Experience.ToString(), 0);
		mCurPlayerLevel = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1);
		PlayerUpgradesData playerData = null;
		// Levels 60 and above use row 59 of the upgrade table.
		if (mCurPlayerLevel >= 60)
		{
			playerData = DataManager.PlayerUpgrades.GetObject(59);
		}
		else
		{
			playerData = DataManager.PlayerUpgrades.GetObject(mCurPlayerLevel);
		}
		mCurUpgradeExp = playerData.Experience;

		// 更新Score
		if (levelData.Type == (int)Level_Type.Level_normal)
		{
			// Progress only moves forward; replaying an older level leaves CurrLevel as is and
			// gives no first-clear loot bonus.
			if(levelData.Id > GameRunningData.Instance.CurrLevel)
			{
				GameRunningData.Instance.CurrLevel = levelData.Id;
				newHardLevelFlag = true;
			}
			bool[] scores_old;
			if (GameRunningData.Instance.LevelScore.TryGetValue(levelData.Id, out scores_old))
			{
				bool[] scores_new = new bool[3];
				for (int i = 0; i < 3; i++)
				{
					// Stars are kept per index with OR, e.g. old {true,false,false} and new
					// {false,true,false} give {true,true,false}; earned stars are never lost.
					scores_new[i] = scores_old[i] || scores[i];
				}
				GameRunningData.Instance.LevelScore[levelData.Id] = scores_new;
			}
			else
			{
				// On the first clear the array passed to Show is stored as is.
				GameRunningData.Instance.LevelScore.Add(levelData.Id, scores);
			}
			// Clearing a level with Id below 1 resets the achievement counters.
			if (levelData.Id < 1)
			{
				GameRunningData.Instance.AchievementKill = 0;
				GameRunningData.Instance.AchievementBoss = 0;
				GameRunningData.Instance.AchievementPlayTime = 0f;
				GameRunningData.Instance.AchievementWeaponUpgrades = 0;
				GameRunningData.Instance.AchievementHeroUpgrades = 0;
			}
		}
		else if (levelData.Type == (int)Level_Type.Level_hard)
		{
			if(levelData.Id > GameRunningData.Instance.CurrLevel_Hard)
			{
				GameRunningData.Instance.CurrLevel_Hard = levelData.Id;
				newHardLevelFlag = true;
			}

			bool[] scores_old;
			if (GameRunningData.Instance.LevelScore.TryGetValue(levelData.Id, out scores_old))
			{
				bool[] scores_new = new bool[3];
				for (int i = 0; i < 3; i++)
				{
					scores_new[i] = scores_old[i] || scores[i];
				}
				GameRunningData.Instance.LevelScore[levelData.Id] = scores_new;
			}
			else
			{
				GameRunningData.Instance.LevelScore.Add(levelData.Id, scores);
			}
		}// 梯级 不需要插入 重复的关卡ID
		else if (levelData.Type == (int)Level_Type.Level_TJL && !GameRunningData.Instance.TJLScore.Contains(levelData.Id))
		{
			GameRunningData.Instance.TJLScore.Add(levelData.Id);
		}

		MedalControler.RefreshLevelCountDailyTask(levelData);
		
		// Loot is rolled and granted before GameRunningData.Save, so rewards and score changes are
		// stored together.
		RandomLoot(levelRewardData);

		GameRunningData.Save();

		CollectInfoManager.LevelComplete(new string[] {
			levelData.Id.ToString(),
		});
	}

	protected void RandomLoot(LevelRewardData reward)
	{
		int lootCount = BattleScene.Instance.quest.objectives_stage.lootCount;
		// Ladder levels whose type from Util.GetTJLType is above 2 always get exactly one roll.
		if(levelData.Type == (int)Level_Type.Level_TJL && Util.GetTJLType(levelData.Id) > 2)
			lootCount=1;
		
		int heroFragmentsAmount = 0;
		int weaponFragmentsAmount = 0;
		List<int> goldFragmentsAmount = new List<int>();		
		int goldAmount = 0;
		
		float LootWeaponFragmentProbability=reward.LootWeaponFragmentProbability;
		float LootHeroFragmentProbability=reward.LootHeroFragmentProbability;
		if(LootWeaponFragmentProbability>0)
		{
			int weaponid=Util.GetCurMaxStarID(true,reward.LootWeaponFragment);
			// If the current top-star weapon for this fragment is at level 1, any weapon fragment
			// chance becomes certain.
			if(Util.GetLevel(weaponid)==1)
				LootWeaponFragmentProbability=1;
		}			
		if(newHardLevelFlag==true)
		{
			if(lootCount== 0)
				lootCount= 1;
		   	// A first clear makes the weapon fragment certain, or the hero fragment if no weapon
		   	// chance exists.
		   	if(LootWeaponFragmentProbability>0)
				LootWeaponFragmentProbability=1;
			else if(LootHeroFragmentProbability>0)
				LootHeroFragmentProbability=1;
		}
		
		for (int i = 0; i < lootCount; i++)
		{
			// Each test draws a fresh Random.value; hero and weapon fragments are each given at
			// most once, and every other roll gives gold. With 3 rolls and both chances at 1, the
			// rolls give hero, weapon, then gold.
			if (Random.value <  LootHeroFragmentProbability&& heroFragmentsAmount == 0) // 机甲
			{
				heroFragmentsAmount = reward.LootHeroFragmentAmount;

			}
			else if (Random.value <  LootWeaponFragmentProbability && weaponFragmentsAmount == 0) // 顶饼
			{
				weaponFragmentsAmount = reward.LootWeaponFragmentAmount;
				
			}
			else // 金币
			{
				goldFragmentsAmount.Add(reward.LootGoldAmount);
				
				goldAmount+=reward.LootGoldAmount;
			}
		}



		//奖励扭蛋道具
		mLootLotteryAmount = 0;
		// The lottery item is rolled once, apart from the loot rolls.
		if(reward.LootLotteryAmount > 0 && Random.value < reward.LootLotteryProbability)
		{
			mLootLotteryAmount = reward.LootLotteryAmount;
		}
		
		
		mLootFragment = heroFragmentsAmount + weaponFragmentsAmount + goldAmount > 0;
		
		Util.GetItem(Item_Type.CharacterFragment, reward.LootHeroFragment, heroFragmentsAmount, false);
		Util.GetItem(Item_Type.WeaponFragment, reward.LootWeaponFragment, weaponFragmentsAmount, false);
		Util.GetItem(Item_Type.Gold, reward.Gold, goldAmount, false);
		//奖励扭蛋道具
		Util.GetItem(Item_Type.Lottery, 0, mLootLotteryAmount, false);
		// The loot panel is shown only while Show fills it and is hidden again; AnimResultUI
		// reveals it later.
		lootFragmentUI.gameObject.SetActive(true);
		
		
		lootFragmentUI.Show(reward.LootHeroFragment, heroFragmentsAmount, reward.LootWeaponFragment, weaponFragmentsAmount,mLootLotteryAmount, goldFragmentsAmount);

		lootFragmentUI.gameObject.SetActive(false);
		
		baoXiangEffect.SetChildActive(string.Empty);
		// Chest effect children are named "0" to baoxiangCount-1; missing names are skipped.
		for(int i = 0;i < lootFragmentUI.baoxiangCount;i ++)
		{
			Transform tran = baoXiangEffect.FindChild(i.ToString());
			if(tran != null)
			{
				tran.gameObject.SetActive(true);
			}
		}
		// Moves the loot row left as items are added: 1 item at x 0, 2 at -40, more at -80.
		if(lootFragmentUI.count == 1)
			lootPos.localPosition = new Vector3(0,-76.5f,0);
		else if(lootFragmentUI.count == 2)
			lootPos.localPosition = new Vector3(-40,-76.5f,0);
		else
			lootPos.localPosition = new Vector3(-80,-76.5f,0);
		

	}//RandomLoot

	public virtual void PanelDownFinish()
	{
		ShowAllUI();
		StartCoroutine(AnimResultUI());
	}

	public void PanelScoreIconsDown()
	{
		AudioManager.PlaySound(AudioManager.PlayFilePath, 0.1f, 1f);
	}
	
	protected void  ShowAllUI()
	{
		if (scoreTarget1 != null)
			scoreTarget1.text = GlobalText.QuestScorePassLevel;
		if (scoreTarget2 != null)
		{
			// Survive quests show ScoreLife as it is; the others show it as a percentage.
			if (levelData.QuestObjectiveType.Equals("Survive"))
			{
				scoreTarget2.text = string.Format(GlobalText.QuestScoreSurvive, levelData.ScoreLife);
			}
			else
			{
				scoreTarget2.text = string.Format(GlobalText.QuestScoreLife, Util.ToPercentage(levelData.ScoreLife));
			}
		}
		if (scoreTarget3 != null)
		{
			if (levelData.QuestObjectiveType.Equals("Escape"))
			{
				scoreTarget3.text = string.Format(GlobalText.QuestScoreEscape, levelData.ScoreCombo);
			}
			else
			{
				scoreTarget3.text = string.Format(GlobalText.QuestScoreTime, levelData.ScoreCombo);
			}
		}
		
		string title = "{0}";
		GlobalText.QuestText.TryGetValue(levelData.QuestObjectiveType, out title);
		string questObjectiveType = levelData.QuestObjectiveType;
		string questObjectiveTarget = levelData.QuestObjectiveTarget.ToString();
		// The quest target keeps only the text after its last comma; Escape quests use the
		// parameter instead, and Boss quests use the zombie name, or "Boss" if the zombie is not
		// found.
		string[] split = questObjectiveTarget.Split(',');
		questObjectiveTarget = split[split.Length - 1];
		
		if (questObjectiveType.Equals("Escape"))
		{
			questObjectiveTarget = levelData.QuestObjectiveParam.ToString();
		}
		else if (questObjectiveType.Equals("Boss"))
		{
			int zombieId = (int)levelData.QuestObjectiveParam;
			ZombieData zombieData = DataManager.Zombies.GetObject(zombieId);
			if (zombieData != null)
			{
				questObjectiveTarget = zombieData.Name;
			}
			else
			{
				questObjectiveTarget = "Boss";
			}
		}
	}


	/// <summary>
	/// Replays the bar from the pre-battle level and experience plus mAddExp.
	/// </summary>
	void SetExpUI(int mAddExp)
	{
		int level = mPrePlayerLevel;
		int exp = mPrePlayerExp + mAddExp;
		float expNeeded = 0;
		if (level < 60)
		{
			PlayerUpgradesData data = null;
			int sumExp = 0;
			// Walks the table from the pre-battle level, summing rows until the total fits. E.g.
			// level 5 with 80 exp, plus 50, gives 130; row 5 needs 100 and row 6 needs 120, so the
			// sum is 220 > 130, and the bar shows level 6 with 130 - 220 + 120 = 30 of 120.
			for (int i = level; i < 60; i++)
			{
				data = DataManager.PlayerUpgrades.GetObject(i);
				sumExp += data.Experience;
				
				if (exp < sumExp)
				{
					level = i;
					expNeeded = data.Experience;
					exp = exp - sumExp + data.Experience;
					break;
				}
			}
		}
		else
		{
			expNeeded = 0;
			level = 60;
		}
		
		playerExp.text = string.Format(GlobalText.LevelText, exp, expNeeded);
		playerLevel.text = level.ToString();
		playerExpBar.value = (float)exp / (float)expNeeded;
	}


	protected virtual IEnumerator AnimResultUI() {
		// 先增加基本奖励

		int showNum = 30;
		float Show_BaseRewardGold = 0f;
		float Show_BaseRewardExp = 0f;
		float BaseRewardGoldRatio = baseRewardGold * 1f / showNum;
		float BaseRewardExpRatio = baseRewardExperience * 1f / showNum;
		while (showNum > 0)
		{
			Show_BaseRewardGold += BaseRewardGoldRatio;
			Show_BaseRewardExp += BaseRewardExpRatio;
			coinLabel.text = (int)(Show_BaseRewardGold) + string.Empty;
			expLabel.text = (int)(Show_BaseRewardExp) + string.Empty;
			SetExpUI((int)(Show_BaseRewardExp));
			showNum--;
			
			AudioManager.PlaySound(AudioManager.GoldAddFilePath, 0f, 1f);
			yield return new WaitForSeconds(0.03f);
		}
		
		coinLabel.text = baseRewardGold.ToString();
		expLabel.text = baseRewardExperience.ToString();
		SetExpUI(baseRewardExperience);
		yield return new WaitForSeconds(0.6f);

		// VIP
		if (mIsVip)
		{
			showNum = 30;
			float Show_extraGold = 0f;
			float Show_extraExp = 0f;
			// The VIP bonus equals the base reward, so the second count runs from the base value
			// to twice it.
			float extraGoldRatio = baseRewardGold * 1f / showNum;
			float extraExpRatio = baseRewardExperience * 1f / showNum;
			while (showNum > 0)
			{
				Show_extraGold += extraGoldRatio;
				Show_extraExp += extraExpRatio;
				
				coinLabel.text = (int)(baseRewardGold + Show_extraGold) + string.Empty; ;
				expLabel.text = (int)(baseRewardExperience + Show_extraExp) + string.Empty; ;
				SetExpUI((int)(baseRewardExperience + Show_extraExp));
				showNum--;
				AudioManager.PlaySound(AudioManager.GoldAddFilePath, 0f, 1f);
				yield return new WaitForSeconds(0.03f);
			}
			
			coinLabel.text = (baseRewardGold * 2).ToString();
			expLabel.text = (baseRewardExperience * 2).ToString();
			SetExpUI(baseRewardExperience * 2);

			// After the VIP count the bar is set from the stored post-reward values.
			playerExp.text = string.Format(GlobalText.LevelText, mCurPlayerExp, mCurUpgradeExp);
			playerLevel.text = mCurPlayerLevel.ToString();
			playerExpBar.value = (float)mCurPlayerExp / (float)mCurUpgradeExp;
			
			yield return new WaitForSeconds(0.6f);
		}

		// The level-up dialog appears only if the stored level rose during Show.
		if (mCurPlayerLevel > mPrePlayerLevel)
		{
			(HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog).ShowItem(Item_Type.Upgrade, mPrePlayerLevel, mCurPlayerLevel);
			AudioManager.PlaySound(AudioManager.LevelUpFilePath, 0.1f, 1f);
			yield return new WaitForSeconds(2.5f);
		}
		
		for(int i=0;i<3;i++)
		{
			if(scores[i])
			{
				// Star icons are children named "1" to "3" under scoreIcons, matching indices 0 to
				// 2 of scores.
				scoreIcons.FindChild((i+1).ToString()).gameObject.SetActive(true);
				AudioManager.PlaySound(AudioManager.StarFilePath, 0.1f, 1f);
				yield return new WaitForSeconds(0.4f);
			}
		}
		if(mLootFragment)
		{
			yield return new WaitForSeconds(0.2f);

			AudioManager.PlaySound(AudioManager.OpenFilePath, 0.1f, 1f);
			for(int i = 0;i < lootFragmentUI.baoxiangCount;i ++)
			{
				Transform tran = baoXiangEffect.FindChild(i.ToString());
				if(tran != null)
				{
					tran.GetComponentInChildren<Animator>().SetBool("show",true);
				}
			}
		}
		
		if(mLootFragment)
		{
			yield return new WaitForSeconds(0.5f);
			lootFragmentUI.gameObject.SetActive(true);
		}
		else if (mLootLotteryAmount > 0)
		{
			lootFragmentUI.gameObject.SetActive(true);
		}

		yield return new WaitForSeconds(0.8f);
		// When the flag is 1, a gift dialog appears with 45% chance; gift 12 is swapped for gift
		// 10 if the player already owns the hero from gift 12's extra data.
		if (PGIAPManager.sharedInstance.ShowOpenGift == 1 && Random.value < 0.45f)
		{
			GiftData giftData = DataManager.GiftDatas.GetObject(12);
			if (Util.IsHaveHero(giftData.Gift1ExtraData))
			{
				giftData = DataManager.GiftDatas.GetObject(10);
			}
			GiftControler.Instance.ShowGiftDialog(giftData);

			CollectInfoManager.PopupGift(giftData.TalkingDataID);
		}
		ShowTouch();
	}
	
	protected void ShowGift()
	{
		// ShowTouch is passed as both callbacks, so either result of the gift dialog returns to
		// the results touch step.
		GiftControler.Instance.ShowWUQIGift(ShowTouch, ShowTouch);
	}
	
	protected void  ShowTouch()
	{
		(HudManager.Instance.GetOpenHud(HudType.PanelBattleStats).BaseWin as BattleStatsPanelController).ShowTouch();
	}
}
