/*
 * Shows one zone at a time of the type-2 levels. Clicks on group-10 buttons pick the zone.
 * InitLevelData gathers that zone's levels and rebuilds the street markers, one per distinct TJL
 * type, placed at the first such level's street coordinates. RefreshZoneName then sets the title
 * and replaces the background. Init records the highest zone with an opened level. OnEnable
 * subscribes to the static button event and clicks the first button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MapTJLUIControler : BaseWin
{
	public UILabel titleText;

	public MainButton[] mainButs;

	public int currZoneID;

	public Transform BG;

	public Transform StreetRoot;

	private int MaxZone;

	private int TJLMaxZone;

	private List<int> tjlLevelsID = new List<int>();

	private List<int> curLevelsID = new List<int>();

	/// <summary>
	/// This holds the last zone index loaded, and -1 means none. The filter in OnButtonClick
	/// therefore passes the first click after enabling.
	/// </summary>
	private int mLastSwitch = -1;

	public override void OnEnable()
	{
		base.OnEnable();
		// The static event is unsubscribed in OnDisable, so a disabled window does not keep
		// reacting to clicks.
		MainButton.OnGroupButtonClick += OnButtonClick;
		GameUIControler.SetTitle(string.Empty);
		// This is reset before the simulated click so that click is never dropped as a repeat.
		mLastSwitch = -1;
		currZoneID = 1;
		mainButs[0].OnClick();
	}

	public override void OnDisable()
	{
		base.OnDisable();
		MainButton.OnGroupButtonClick -= OnButtonClick;
	}

	public override void Init()
	{
		base.Init();
		currZoneID = 1;
		TJLMaxZone = 0;
		List<LevelData> list = new List<LevelData>();
		foreach (LevelData @object in DataManager.Levels.Objects)
		{
			if (@object.Type == 2)
			{
				list.Add(@object);
			}
		}
		int currLevel = GameRunningData.Instance.CurrLevel;
		// Example: zone 1 opens at level 5, zone 2 at level 20, and currLevel is 10; then
		// TJLMaxZone becomes 1.
		foreach (LevelData item in list)
		{
			if (item.OpenLevel <= currLevel && TJLMaxZone < item.ZoneId)
			{
				TJLMaxZone = item.ZoneId;
			}
		}
	}

	public void InitLevelData(int ZoneId = -1)
	{
		currZoneID = ZoneId;
		List<LevelData> list = new List<LevelData>();
		curLevelsID.Clear();
		foreach (LevelData @object in DataManager.Levels.Objects)
		{
			if (@object.Type == 2 && @object.ZoneId == ZoneId)
			{
				list.Add(@object);
				curLevelsID.Add(@object.Id);
			}
		}
		// Old markers are destroyed before the rebuild; otherwise markers from the previous zone
		// would remain.
		StreetRoot.DestroyAllChild();
		RefreshZoneName();
		string path = string.Empty;
		path = PoolManager.TJL_TargetEffectFilePath;
		tjlLevelsID.Clear();
		foreach (LevelData item in list)
		{
			int tJLType = Util.GetTJLType(item.Id);
			// Levels sharing a TJL type get a single marker, positioned from the first of them in
			// table order.
			if (!tjlLevelsID.Contains(tJLType))
			{
				tjlLevelsID.Add(tJLType);
				Transform transform = PoolManager.Instance.BorrowResource(path).transform;
				// The marker name uses integer division, so Id 1203 gives "12".
				transform.name = (item.Id / 100).ToString();
				StreetRoot.AttachChild(transform, true);
				transform.localPosition = new Vector3(item.StreetLocX, item.StreetLocY);
				transform.GetComponent<StreetItem_TJL>().Init(tJLType);
			}
		}
	}

	public void RefreshZoneName()
	{
		// -1 means no zone is chosen, and then nothing is refreshed.
		if (currZoneID != -1)
		{
			LevelData levelData = null;
			foreach (LevelData @object in DataManager.Levels.Objects)
			{
				if (@object.ZoneId == currZoneID && @object.Type == 2)
				{
					levelData = @object;
					break;
				}
			}
			string path = string.Empty;
			titleText.text = levelData.ZoneName;
			path = "Prefab/Scene/Map/TJLBG";
			BG.DestroyAllChild();
			Transform transform = PoolManager.Instance.BorrowResource(path).transform;
			BG.AttachChild(transform, true);
			transform.localPosition = Vector3.zero;
		}
	}

	public void ShowTJLGuiZe()
	{
		DialogUIControl dialogUIControl = HudManager.Instance.OpenHud(HudType.PanelDialog).BaseWin as DialogUIControl;
		dialogUIControl.ShowGuiZe("TJL");
	}

	public void OnButtonClick(int Group, int which)
	{
		// Only group 10 counts, and clicking the zone already shown does not rebuild it.
		if (Group == 10 && mLastSwitch != which)
		{
			mLastSwitch = which;
			InitLevelData(which);
		}
	}
}
