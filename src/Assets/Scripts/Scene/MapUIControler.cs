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

	private ZoneRewardsData _curZoneRewardData;

	public int currZoneID;

	private UICenterOnChild centerChild;

	private Transform root;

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
		MapMaxZone = -1;
		MapHardMaxZone = -1;
		LevelData levelData = DataManager.Levels.GetObject(GameRunningData.Instance.LevelId);
		if (levelData != null)
		{
			levelType = (Level_Type)levelData.Type;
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
		if (HudManager.Instance.GetOpenHud(HudType.PanelGuide) != null && (HudManager.Instance.GetOpenHud(HudType.PanelGuide).BaseWin as GuideUIControler).currGuide != null)
		{
			return;
		}
		if (PGIAPManager.sharedInstance.ShowOpenGift == 1 && UnityEngine.Random.value < 0.3f)
		{
			GiftData @object = DataManager.GiftDatas.GetObject(10);
			GiftControler.Instance.ShowGiftDialog(@object);
			CollectInfoManager.PopupGift(@object.TalkingDataID);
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
		List<LevelData> list = new List<LevelData>();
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
			Transform transform = root.FindChild(i.ToString());
			list.Clear();
			foreach (LevelData @object in DataManager.Levels.Objects)
			{
				if (@object.Type == (int)levelType && @object.ZoneId == i)
				{
					list.Add(@object);
				}
			}
			if (transform == null)
			{
				transform = PoolManager.Instance.BorrowResource("Prefab/Scene/Map/ZoneScrollView").transform;
				root.AttachChild(transform, true);
			}
			transform.GetComponent<ZoneItem>().Init(i, list, levelType);
		}
		centerChild = NGUITools.AddMissingComponent<UICenterOnChild>(root.gameObject);
		centerChild.onCenter = OnCenterCallback;
		centerChild.springStrength = 5f;
		Invoke("ScrallToMaxZone", 0.2f);
	}

	private void ScrallToMaxZone()
	{
		ScrallToZone(MaxZone);
	}

	private void OnCenterCallback(GameObject centeredObject)
	{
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
			foreach (LevelData @object in DataManager.Levels.Objects)
			{
				if (@object.ZoneId == currZoneID && @object.Type == (int)levelType)
				{
					levelData = @object;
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
		Dictionary<int, Dictionary<int, int>> dictionary = GameRunningData.Load(Pref_Key.Zone_StarReward.ToString(), (Dictionary<int, Dictionary<int, int>>)null);
		if (dictionary == null)
		{
			dictionary = new Dictionary<int, Dictionary<int, int>>();
		}
		Dictionary<int, int> value = null;
		if (!dictionary.TryGetValue((int)levelType, out value))
		{
			value = new Dictionary<int, int>();
		}
		int value2 = 0;
		if (!value.TryGetValue(currZoneID, out value2))
		{
			value2 = 0;
			value[currZoneID] = value2;
			dictionary[(int)levelType] = value;
			GameRunningData.Save(Pref_Key.Zone_StarReward.ToString(), dictionary);
		}
		rewardRoot.SetActive(value2 < 3);
		if (value2 >= 3)
		{
			return;
		}
		List<ZoneRewardsData> list = new List<ZoneRewardsData>();
		foreach (ZoneRewardsData @object in DataManager.ZoneRewards.Objects)
		{
			if (@object.ZoneId == currZoneID && @object.Type == (int)levelType)
			{
				list.Add(@object);
			}
		}
		_curZoneRewardData = list[value2];
		int num = 0;
		List<int> list2 = new List<int>();
		list2.Clear();
		foreach (LevelData @object2 in DataManager.Levels.Objects)
		{
			if (@object2.Type == (int)levelType && @object2.ZoneId == currZoneID)
			{
				list2.Add(@object2.Id);
			}
		}
		foreach (int item in list2)
		{
			num += Util.GetCurLevelStarCount(item);
		}
		rewardGemCount.text = _curZoneRewardData.RewardGem.ToString();
		starsCount.text = string.Format(GlobalText.LevelText, num, _curZoneRewardData.Stars);
		starsCountBar.value = (float)num / (float)_curZoneRewardData.Stars;
		buttonGet.SetActive(num >= _curZoneRewardData.Stars);
	}

	public void Invoke_GetReward()
	{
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
