/*
 * Shows the normal or hard campaign map as zone pages that snap to center. OnEnable clears the
 * cached top zones and picks the tab matching the last level's type. Group-8 tab clicks reach
 * ChangeTJL, which sets the type, MaxZone and LevelId, then calls InitLevelData. That builds or
 * reuses a ZoneItem page per zone and scrolls to MaxZone after 0.2 seconds. Centering a page sets
 * currZoneID and refreshes the lock mask, tips, title, arrows and star reward. Claimed star
 * rewards persist as level type, then zone, then tiers claimed, up to 3.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MapUIControler : BaseWin
{
	public Level_Type levelType;

	public Transform Tips;

	private int MaxZone;

	private int _MapMaxZone;

	private int _MapHardMaxZone;

	public Transform leftButton;

	public Transform rightButton;

	public MainButton[] mainTabBtn;

	public Transform titleRoot;

	public Transform NormalUIGrid;

	public Transform HardUIGrid;

	public Transform map_Lighting;

	public GameObject lockMask;

	public GameObject rewardRoot;

	public UILabel rewardGemCount;

	public UILabel starsCount;

	public UISlider starsCountBar;

	public GameObject buttonGet;

	/// <summary>
	/// This is set by RefreshMapReward and read by Invoke_GetReward, so a claim uses the tier shown
	/// last.
	/// </summary>
	private ZoneRewardsData _curZoneRewardData;

	public int currZoneID;

	private UICenterOnChild centerChild;

	private Transform root;

	/// <summary>
	/// The value is computed lazily, and a negative value means not yet known. It is the zone of
	/// the next level, CurrLevel + 1, unless that passes 49, in which case the current level's zone
	/// is used. Example: CurrLevel 12 gives the zone of level 13.
	/// </summary>
	private int MapMaxZone
	{
		get
		{
			if (_MapMaxZone < 0)
			{
				LevelData levelData = null;
				levelData = ((GameRunningData.Instance.CurrLevel + 1 <= 49) ? DataManager.Levels.GetObject(GameRunningData.Instance.CurrLevel + 1) : DataManager.Levels.GetObject(GameRunningData.Instance.CurrLevel));
				_MapMaxZone = levelData.ZoneId;
			}
			return _MapMaxZone;
		}
		set
		{
			_MapMaxZone = value;
		}
	}

	/// <summary>
	/// This works the same way as MapMaxZone, but for hard progress, with 2000149 as the upper
	/// bound.
	/// </summary>
	private int MapHardMaxZone
	{
		get
		{
			if (_MapHardMaxZone < 0)
			{
				LevelData levelData = null;
				levelData = ((GameRunningData.Instance.CurrLevel_Hard + 1 <= 2000149) ? DataManager.Levels.GetObject(GameRunningData.Instance.CurrLevel_Hard + 1) : DataManager.Levels.GetObject(GameRunningData.Instance.CurrLevel_Hard));
				_MapHardMaxZone = levelData.ZoneId;
			}
			return _MapHardMaxZone;
		}
		set
		{
			_MapHardMaxZone = value;
		}
	}

	public override void OnEnable()
	{
		base.OnEnable();
		MainButton.OnGroupButtonClick += OnButtonClick;
		GameUIControler.SetTitle(string.Empty);
		// Both caches are cleared so that progress made since the last open moves the top zone.
		MapMaxZone = -1;
		MapHardMaxZone = -1;
		LevelData levelData = DataManager.Levels.GetObject(GameRunningData.Instance.LevelId);
		if (levelData != null)
		{
			levelType = (Level_Type)levelData.Type;
			// The map reopens on the tab of the level last played. An unknown LevelId falls back
			// to the normal tab.
			if (levelData.Type == (int)Level_Type.Level_hard)
			{
				mainTabBtn[1].OnClick();
			}
			else
			{
				mainTabBtn[0].OnClick();
			}
		}
		else
		{
			mainTabBtn[0].OnClick();
		}
		// The gift popup is skipped while a guide step is running.
		if (HudManager.Instance.GetOpenHud(HudType.PanelGuide) != null && (HudManager.Instance.GetOpenHud(HudType.PanelGuide).BaseWin as GuideUIControler).currGuide != null)
		{
			return;
		}
		// There is a 30% chance per enable, and only when ShowOpenGift is 1.
		if (PGIAPManager.sharedInstance.ShowOpenGift == 1 && UnityEngine.Random.value < 0.3f)
		{
			GiftData gift = DataManager.GiftDatas.GetObject(10);
			GiftControler.Instance.ShowGiftDialog(gift);
			CollectInfoManager.PopupGift(gift.TalkingDataID);
		}
	}

	public override void OnDisable()
	{
		base.OnDisable();
		MainButton.OnGroupButtonClick -= OnButtonClick;
	}

	public override void Init()
	{
		base.Init();
		// -1 makes RefreshZoneName do nothing until a page is centered.
		currZoneID = -1;
	}

	public void InitLevelData()
	{
		root = NormalUIGrid;
		map_Lighting.SetChildActive(((int)levelType).ToString());
		switch (levelType)
		{
		case Level_Type.Level_hard:
			root = HardUIGrid;
			HardUIGrid.parent.gameObject.SetActive(true);
			NormalUIGrid.parent.gameObject.SetActive(false);
			break;
		case Level_Type.Level_normal:
			root = NormalUIGrid;
			HardUIGrid.parent.gameObject.SetActive(false);
			NormalUIGrid.parent.gameObject.SetActive(true);
			break;
		}
		List<LevelData> zoneLevels = new List<LevelData>();
		// Pages are built from MaxZone down to 0. Zone 0 is skipped for hard, and for normal once
		// CurrLevel is 0 or more, so it appears only while CurrLevel is negative.
		for (int i = MaxZone; i >= 0; i--)
		{
			if (i == 0 && levelType == Level_Type.Level_hard)
			{
				continue;
			}
			if (i == 0 && levelType == Level_Type.Level_normal)
			{
				if (GameRunningData.Instance.CurrLevel >= 0)
				{
					continue;
				}
			}
			// An existing page named after the zone number is reused; otherwise a new one is
			// borrowed from the pool.
			Transform zone = root.FindChild(i.ToString());
			zoneLevels.Clear();
			foreach (LevelData level in DataManager.Levels.Objects)
			{
				if (level.Type == (int)levelType && level.ZoneId == i)
				{
					zoneLevels.Add(level);
				}
			}
			if (zone == null)
			{
				zone = PoolManager.Instance.BorrowResource("Prefab/Scene/Map/ZoneScrollView").transform;
				root.AttachChild(zone, true);
			}
			zone.GetComponent<ZoneItem>().Init(i, zoneLevels, levelType);
		}
		// AddMissingComponent keeps repeated tab switches from stacking a second centering
		// component.
		centerChild = NGUITools.AddMissingComponent<UICenterOnChild>(root.gameObject);
		centerChild.onCenter = OnCenterCallback;
		centerChild.springStrength = 5f;
		// Invoke finds the method by its string name, so renaming ScrallToMaxZone requires
		// changing this string too.
		Invoke("ScrallToMaxZone", 0.2f);
	}

	private void ScrallToMaxZone()
	{
		ScrallToZone(MaxZone);
	}

	private void OnCenterCallback(GameObject centeredObject)
	{
		// The centered object must carry a ZoneItem, because the zone id is read from it.
		currZoneID = centeredObject.GetComponent<ZoneItem>().ZoneID;
		lockMask.SetActive(Util.ZoneIsLock(currZoneID));
		Tips.SetChildActive(currZoneID.ToString());
		RefreshZoneName();
		LeftRightRefresh();
		RefreshMapReward();
	}

	public void RefreshZoneName()
	{
		if (currZoneID != -1)
		{
			LevelData levelData = null;
			foreach (LevelData level in DataManager.Levels.Objects)
			{
				if (level.ZoneId == currZoneID && level.Type == (int)levelType)
				{
					levelData = level;
					break;
				}
			}
			UILabel component = titleRoot.SetChildActive(((int)levelType).ToString()).GetComponent<UILabel>();
			component.text = string.Format(GlobalText.LevelZoneName, Util.NumToString(levelData.ZoneId), levelData.ZoneName);
		}
	}

	public void OnButtonClick(int Group, int which)
	{
		if (Group == 8)
		{
			ChangeTJL((Level_Type)which);
		}
	}

	public void ScrallToZone(int zoneID)
	{
		// Nothing happens when no page has that name, so the arrows cannot move past the pages
		// that exist.
		if (root.FindChild(zoneID.ToString()) != null)
		{
			root.FindChild(zoneID.ToString()).GetComponent<ZoneItem>().ScrallToThis();
			OnCenterCallback(root.FindChild(zoneID.ToString()).gameObject);
		}
	}

	public void LeftOnClick()
	{
		ScrallToZone(currZoneID - 1);
	}

	public void RightOnClick()
	{
		ScrallToZone(currZoneID + 1);
	}

	private void LeftRightRefresh()
	{
		// An arrow is hidden by scaling it to zero. The right arrow uses x = -1 to mirror the same
		// graphic. It hides at or past MaxZone, and the left arrow hides at zone 1 or lower.
		rightButton.localScale = ((currZoneID >= MaxZone) ? Vector3.zero : new Vector3(-1f, 1f, 1f));
		leftButton.localScale = ((currZoneID <= 1) ? Vector3.zero : Vector3.one);
	}

	public void ChangeTJL(Level_Type _levelType)
	{
		levelType = _levelType;
		if (levelType == Level_Type.Level_normal)
		{
			currZoneID = MapMaxZone;
			MaxZone = MapMaxZone;
			// LevelId is stored so that the next OnEnable reads this level's type and reopens the
			// same tab.
			GameRunningData.Instance.LevelId = 1;
		}
		else
		{
			currZoneID = MapHardMaxZone;
			MaxZone = MapHardMaxZone;
			GameRunningData.Instance.LevelId = 2000101;
		}
		InitLevelData();
	}

	private void RefreshMapReward()
	{
		Dictionary<int, Dictionary<int, int>> starRewards = GameRunningData.Load(Pref_Key.Zone_StarReward.ToString(), (Dictionary<int, Dictionary<int, int>>)null);
		if (starRewards == null)
		{
			starRewards = new Dictionary<int, Dictionary<int, int>>();
		}
		Dictionary<int, int> zoneClaims = null;
		if (!starRewards.TryGetValue((int)levelType, out zoneClaims))
		{
			zoneClaims = new Dictionary<int, int>();
		}
		int claimed = 0;
		// On the first visit to a zone, a claim count of 0 is stored and saved, and
		// Invoke_GetReward relies on this entry already existing.
		if (!zoneClaims.TryGetValue(currZoneID, out claimed))
		{
			claimed = 0;
			zoneClaims[currZoneID] = claimed;
			starRewards[(int)levelType] = zoneClaims;
			GameRunningData.Save(Pref_Key.Zone_StarReward.ToString(), starRewards);
		}
		// After 3 claims the reward panel is hidden.
		rewardRoot.SetActive(claimed < 3);
		if (claimed >= 3)
		{
			return;
		}
		List<ZoneRewardsData> rewards = new List<ZoneRewardsData>();
		foreach (ZoneRewardsData reward in DataManager.ZoneRewards.Objects)
		{
			if (reward.ZoneId == currZoneID && reward.Type == (int)levelType)
			{
				rewards.Add(reward);
			}
		}
		// The tier is picked by claim count. With 1 claimed, the second matching reward row in
		// table order is shown.
		_curZoneRewardData = rewards[claimed];
		int stars = 0;
		List<int> levelIds = new List<int>();
		levelIds.Clear();
		foreach (LevelData level in DataManager.Levels.Objects)
		{
			if (level.Type == (int)levelType && level.ZoneId == currZoneID)
			{
				levelIds.Add(level.Id);
			}
		}
		foreach (int item in levelIds)
		{
			stars += Util.GetCurLevelStarCount(item);
		}
		rewardGemCount.text = _curZoneRewardData.RewardGem.ToString();
		starsCount.text = string.Format(GlobalText.LevelText, stars, _curZoneRewardData.Stars);
		// Example: 7 stars of 10 required gives a bar at 0.7. The get button shows once stars
		// reach the requirement.
		starsCountBar.value = (float)stars / (float)_curZoneRewardData.Stars;
		buttonGet.SetActive(stars >= _curZoneRewardData.Stars);
	}

	public void Invoke_GetReward()
	{
		// The gems are granted, then the saved claim count for this type and zone is raised by
		// one. The refresh at the end advances the panel to the next tier.
		Util.GetItem(Item_Type.Gem, 0, _curZoneRewardData.RewardGem);
		string item_Id = _curZoneRewardData.Id.ToString();
		CollectInfoManager.GetZoneRewardsSuccess(item_Id);
		Dictionary<int, Dictionary<int, int>> dictionary = GameRunningData.Load(Pref_Key.Zone_StarReward.ToString(), (Dictionary<int, Dictionary<int, int>>)null);
		Dictionary<int, int> dictionary2 = dictionary[(int)levelType];
		dictionary2[currZoneID]++;
		dictionary[(int)levelType] = dictionary2;
		GameRunningData.Save(Pref_Key.Zone_StarReward.ToString(), dictionary);
		global::Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());
		RefreshMapReward();
	}
}
