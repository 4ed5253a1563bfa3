/*
 * Grants the unlock rewards for levels the player has newly passed, then previews the next reward
 * still ahead. On enable it reads the last level already rewarded and the current level. It grants
 * the reward of every level in between whose upgrade row has an unlock title, and saves the
 * current level as the new mark. It then looks for the next titled level up to 49 and fills in an
 * icon, a source-level label, a title and tips. If there is no such level, the object hides
 * itself. The tip panel is visible only while the widget is held down.
 */
using UnityEngine;

public class MainUnLock : MonoBehaviour
{
	public GameObject tipPanel;

	public Transform type;

	public UILabel level;

	public UILabel title;

	public UILabel tips;

	/// <summary>
	/// The tip panel is hidden before refreshing, so a panel left open by an earlier press never
	/// reappears on enable.
	/// </summary>
	private void OnEnable()
	{
		tipPanel.SetActive(false);
		UpdateUI();
	}

	private void OnDisable()
	{
		tipPanel.SetActive(false);
	}

	private void UpdateUI()
	{
		int currLevel = GameRunningData.Instance.CurrLevel;
		// The default of 1 applies when the key was never saved, so the first run checks from
		// level 2. For example, with last 3 and current 5, levels 4 and 5 are checked.
		int lastLevel = GameRunningData.LoadData(Pref_Key.Last_Level.ToString(), 1);
		for (int i = lastLevel + 1; i <= currLevel; i++)
		{
			PlayerUpgradesData upgrades = DataManager.PlayerUpgrades.GetObject(i);
			if (upgrades != null && !string.IsNullOrEmpty(upgrades.UnLockTitle))
			{
				Util.GetItem((Item_Type)upgrades.UnLockType, upgrades.ExtraData, upgrades.Amount);
				// One refresh message is sent per grant, so the gold and gem display matches the
				// new totals.
				global::Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());
			}
		}
		// Saving after the loop moves the mark, so these levels are not granted again on the next
		// enable.
		GameRunningData.SaveData(Pref_Key.Last_Level.ToString(), currLevel);
		PlayerUpgradesData playerUpgradesData = null;
		// The break keeps the first titled row. If none is found, the variable holds the last row
		// looked up, or stays null when currLevel is 49 or more, so the test below is repeated.
		for (int j = currLevel + 1; j <= 49; j++)
		{
			playerUpgradesData = DataManager.PlayerUpgrades.GetObject(j);
			if (playerUpgradesData != null && !string.IsNullOrEmpty(playerUpgradesData.UnLockTitle))
			{
				break;
			}
		}
		if (playerUpgradesData == null || string.IsNullOrEmpty(playerUpgradesData.UnLockTitle))
		{
			base.gameObject.SetActive(false);
			return;
		}
		// This activates the child named after the numeric unlock type and uses the returned
		// transform as the slot whose "Root" child receives the icon.
		Transform transform = type.SetChildActive(playerUpgradesData.UnLockType.ToString());
		switch ((Item_Type)playerUpgradesData.UnLockType)
		{
		case Item_Type.Character:
		{
			// For a character unlock, the head shown is the current battle hero's, not the hero
			// from ExtraData.
			HeroData baseHeroData2 = DataManager.GetBaseHeroData(GameRunningData.Instance.BattleHero.HeroId);
			Transform transform3 = PoolManager.Instance.BorrowResource(baseHeroData2.PrefabHeadPath).transform;
			// Root is emptied first so icons from earlier refreshes do not pile up.
			transform.FindChild("Root").DestroyAllChild();
			transform.FindChild("Root").AttachChild(transform3, true);
			UI2DSprite[] componentsInChildren2 = transform3.GetComponentsInChildren<UI2DSprite>();
			foreach (UI2DSprite uI2DSprite2 in componentsInChildren2)
			{
				// Each icon sprite is raised by 2 depth so it draws above sprites at lower depth
				// in the panel.
				uI2DSprite2.depth += 2;
			}
			break;
		}
		case Item_Type.CharacterFragment:
		{
			int fragmentBaseID = FragmentUtils.GetFragmentBaseID(playerUpgradesData.ExtraData);
			HeroData baseHeroData = DataManager.GetBaseHeroData(fragmentBaseID);
			GameObject gameObject2 = PoolManager.Instance.BorrowResource(baseHeroData.PrefabHeadPath);
			transform.FindChild("Root").DestroyAllChild();
			transform.FindChild("Root").AttachChild(gameObject2.transform, true);
			UI2DSprite[] componentsInChildren = gameObject2.GetComponentsInChildren<UI2DSprite>();
			foreach (UI2DSprite uI2DSprite in componentsInChildren)
			{
				uI2DSprite.depth += 2;
			}
			break;
		}
		case Item_Type.Weapon:
		{
			WeaponData baseWeaponData2 = DataManager.GetBaseWeaponData(playerUpgradesData.ExtraData);
			GameObject gameObject3 = PoolManager.Instance.BorrowResource(baseWeaponData2.IconPrefab);
			transform.FindChild("Root").DestroyAllChild();
			transform.FindChild("Root").AttachChild(gameObject3.transform, true);
			gameObject3.GetComponent<Weapon>().updateUI(baseWeaponData2);
			UI2DSprite[] componentsInChildren = gameObject3.GetComponentsInChildren<UI2DSprite>();
			foreach (UI2DSprite uI2DSprite3 in componentsInChildren)
			{
				uI2DSprite3.depth += 2;
			}
			break;
		}
		case Item_Type.WeaponFragment:
		{
			int fragmentBaseID2 = FragmentUtils.GetFragmentBaseID(playerUpgradesData.ExtraData);
			WeaponData baseWeaponData = DataManager.GetBaseWeaponData(fragmentBaseID2);
			GameObject gameObject = PoolManager.Instance.BorrowResource(baseWeaponData.IconPrefab);
			transform.FindChild("Root").DestroyAllChild();
			transform.FindChild("Root").AttachChild(gameObject.transform, true);
			gameObject.GetComponent<Weapon>().updateUI(baseWeaponData);
			UI2DSprite[] componentsInChildren = gameObject.GetComponentsInChildren<UI2DSprite>();
			foreach (UI2DSprite uI2DSprite4 in componentsInChildren)
			{
				uI2DSprite4.depth += 2;
			}
			break;
		}
		}
		// The level label shows the zone index of the level this reward comes from, not the
		// current level.
		string zoneId_Index = DataManager.Levels.GetObject(playerUpgradesData.FromLevel).ZoneId_Index;
		level.text = zoneId_Index;
		title.text = playerUpgradesData.UnLockTitle;
		tips.text = playerUpgradesData.UnLockTips;
	}

	/// <summary>
	/// The press-down event shows the panel and the release hides it, so tips stay up only while
	/// held.
	/// </summary>
	private void OnPress(bool isDown)
	{
		if (isDown)
		{
			tipPanel.SetActive(true);
		}
		else
		{
			tipPanel.SetActive(false);
		}
	}
}
