/*
 * Loading screen. ApplicationLoadLevel starts a coroutine that gathers preload paths for the
 * target scene and loads each prefab and sound one frame at a time, filling the bar to 95%. It
 * then starts an asynchronous scene load held back from activation, raises the bar to 100% and
 * lets the scene activate. Update counts down currentShowTime, which limits how long the coroutine
 * waits on the async load, and refreshes the tip text every mChangeTipTime seconds. The three path
 * lists are filled by GetAllPreloadPath and read by the coroutine, so they must be gathered before
 * the load loops run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 加载界面
/// </summary>
public class Loading : BaseWin
{
    public UILabel loadingAnimLable;
    public UISlider _uislider;
    public Transform loadingPic;

    /// <summary>
    /// 一个Tip显示的时间，这里默认10秒，设为极大值是为了在载入场景时关闭Tip的时间显示
    /// </summary>
    float currentShowTime = 10;

    /// <summary>
    /// Tips变化的时间
    /// </summary>
    float mChangeTipTime = 10;
    //正在修改的Temp时间
    float mChangeTipTimeTemp;

	/// <summary>
	/// Prefabs from this list go into PoolManager.destroyPrefab, which is cleared on every load.
	/// The two dontDestroy lists feed dontDestroyPrefab and AudioManager.InitSound.
	/// </summary>
	List<string> destroyPrefabPath = new List<string>();
	List<string> dontDestroyPrefabPath = new List<string>();
    List<string> dontDestroySoundPath = new List<string>();
    private void Awake()
    {
        _uislider.value = 0;
        // A very large value keeps the load timeout idle until ApplicationLoadLevel sets a real
        // budget.
        currentShowTime = 1000000f;
        // The first tip change comes after a full mChangeTipTime interval.
        mChangeTipTimeTemp = mChangeTipTime;
        //============换图片  0,1,2随机
        loadingPic.SetChildActive(UnityEngine.Random.Range(0, 3));
    }
    // Update is called once per frame
    void Update()
    {
        currentShowTime -= RealTime.deltaTime;
        mChangeTipTimeTemp -= RealTime.deltaTime;
        if (mChangeTipTimeTemp <= 0)
        {
            //========设置TIPS
            mChangeTipTimeTemp = mChangeTipTime;
            loadingAnimLable.text = "TIPS:" + GlobalText.TipsText;
            // Each tip change also puts the time scale back to 1 if something changed it.
            if (TimeManager.GetTimeScale() != 1)
            {
                TimeManager.SetTimeScale(1);
            }
        }
    }
    /// <summary>
    /// 通过协程来异步加载场景
    /// </summary>
    public void ApplicationLoadLevel(SceneName sceneName)
    {
        // A five-second budget, counted down by Update from this call on, so preload time uses it
        // up too.
        currentShowTime = 5f;
        AudioManager.Instance.PauseMusic(true);
        // Audio stays muted until just before the new scene is allowed to activate.
        AudioManager.MuteFlag = true;
        loadingAnimLable.text = "TIPS:" + GlobalText.TipsText;
        TimeManager.SetTimeScale(1);
        StartCoroutine(StartLoadingAnim(sceneName));
    }

    /// <summary>
    /// 用它来设置当前的加载界面的加载滑动条进度
    /// </summary>
    /// <param name="displayProgress"></param>
    void SetLoadingPercentage(int displayProgress)
    {
        // Maps a 0 to 100 percent value onto the slider's 0 to 1 range; for example, 47 becomes
        // 0.47.
        _uislider.value = displayProgress / 100f;
    }

    IEnumerator StartLoadingAnim(SceneName sceneName)
    {
        //强制等待0.1秒，等加载界面先出来
        yield return new WaitForSeconds(0.1f);
		GetAllPreloadPath (sceneName);
		// The total includes empty entries, so they take a share of the bar even though they are
		// skipped below.
		int allShouldLoad = destroyPrefabPath.Count + dontDestroyPrefabPath.Count + dontDestroySoundPath.Count;
		int loadPercent=0;
		loadPercent = 95;
		// Each loaded item is worth an equal slice of 95%. Example: 19 paths give 5 per item, so
		// the bar reads 15 after the third item.
		float oneTime = loadPercent * 1f / allShouldLoad;
		// The total is reused from here on as the count of items loaded so far.
		allShouldLoad = 0;
        PoolManager.Instance.destroyPrefab.Clear();
		for (int i = 0; i < destroyPrefabPath.Count; i++) {
			Util.ShowTime (string.Empty);
			string path = destroyPrefabPath [i];
			// Skipped entries do not advance the bar, so any empty entries leave it below 95 when
			// this phase ends.
			if (string.IsNullOrEmpty (path)) {
				continue;
			}
			GameObject prefab = Resources.Load<GameObject> (path);
            // A prefab already held in either pool list is not added again.
            if (!PoolManager.Instance.destroyPrefab.Contains(prefab) && !PoolManager.Instance.dontDestroyPrefab.Contains(prefab))
            {
                PoolManager.Instance.destroyPrefab.Add(prefab);
            }
			allShouldLoad++;
			SetLoadingPercentage ((int)(oneTime * allShouldLoad));
			Util.ShowTime (path);
			// Yielding one frame per item lets the bar redraw between loads.
			yield return new WaitForEndOfFrame ();
		}
		for (int i = 0; i < dontDestroyPrefabPath.Count; i++) {
			Util.ShowTime (string.Empty);
			string path = dontDestroyPrefabPath [i];
			if (string.IsNullOrEmpty (path)) {
				continue;
			}
			GameObject prefab = Resources.Load<GameObject> (path);
            // dontDestroyPrefab is not cleared here, so it keeps growing across loads, and this
            // check keeps duplicates out.
            if (!PoolManager.Instance.dontDestroyPrefab.Contains(prefab))
            {
                PoolManager.Instance.dontDestroyPrefab.Add(prefab);
            }
			allShouldLoad++;
			SetLoadingPercentage ((int)(oneTime * allShouldLoad));
			Util.ShowTime (path);
			yield return new WaitForEndOfFrame ();
		}
        for (int i = 0; i < dontDestroySoundPath.Count; i++)
        {
            Util.ShowTime(string.Empty);
            string path = dontDestroySoundPath[i];
            // There is no empty check in this loop; AddDontDestroySoundPath filters out empty
            // paths and duplicates before they reach this list.
            AudioManager.InitSound(path);
            allShouldLoad++;
            SetLoadingPercentage((int)(oneTime * allShouldLoad));
            Util.ShowTime(path);
            yield return new WaitForEndOfFrame();
        }
        // Level CSV data is loaded only for the Level scene, before the scene itself starts
        // loading.
        if (sceneName == SceneName.Level)
        {
            DataManager.LoadCsvLevel();
        }
        Util.saveFileName = "已进入" + sceneName.ToString();
        int displayProgress = loadPercent;
        int toProgress = loadPercent;
        // The scene is looked up by the enum member's name, so each SceneName member must match a
        // scene name in the build.
        AsyncOperation op = SceneManager.LoadSceneAsync(sceneName.ToString());
        //这里禁止Unity自动切换场景跳转，让我们手动切换场景跳转
        op.allowSceneActivation = false;

        // With activation held back, Unity's progress stops at 0.9, so this loop waits until
        // loading is done or the timeout fires. The bar already shows 95 and toProgress stays
        // below 90, so the inner loop does not move the bar.
        while (op.progress < 0.9f)
        {
            // Once the budget runs out, the wait ends, and the large value stops the countdown
            // from firing again.
            if (currentShowTime < 0)
            {
                currentShowTime = 1000000f;
                break;
            }
            //下面这句输出，可以看到进度条的进度其实是0.9停下来了，并不是100为停下来
            toProgress = (int)(op.progress * 100);
            //加载界面进度条数字缓慢上升
            while (displayProgress < toProgress)
            {
                ++displayProgress;
                SetLoadingPercentage(displayProgress);
                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForEndOfFrame();
        }
        //在加载界面显示100%，大家命名为toProgress原因是我们想让加载界面在100%显示一段时间。
        //显示100%的时候还没有激活，因为我们还没有手动设置成true，手动设置成true场景才开始加载完毕
        toProgress = 100;
        // Example: going from 95 to 100 one step per frame takes five frames.
        while (displayProgress < toProgress)
        {
            ++displayProgress;
            SetLoadingPercentage(displayProgress);
            yield return new WaitForEndOfFrame();
        }
        AudioManager.MuteFlag = false;
        //让场景跳转
        op.allowSceneActivation = true;
        PoolManager.Instance.Clear();
    }

    private void GetAllPreloadPath(SceneName sceneName)
    {
		// The sound list is not cleared here; its adder skips clips already in
		// AudioManager.AudioClipPool.
		destroyPrefabPath.Clear ();
		dontDestroyPrefabPath.Clear ();
		Util.saveFileName = "预加载" + sceneName.ToString ();
        #region 根据关卡ID获取预加载的物体路径
        int heroLevel = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1);
        for (int i = 0; i < DataManager.PreloadDatas.Objects.Count; i++)
        {
            Preload preload = DataManager.PreloadDatas[i];
            // A MinOpenLevel of -100 or lower disables this check. Example: a MinOpenLevel of 5
            // with a current level of 3 skips the row.
            if (preload.MinOpenLevel > -100 && GameRunningData.Instance.CurrLevel < preload.MinOpenLevel)
            {
                continue;
            }
            // A MinOpenHeroLevel of 0 or lower disables the player-level check.
            if (preload.MinOpenHeroLevel > 0 && heroLevel < preload.MinOpenHeroLevel)
            {
                continue;
            }
            // Rows are matched to the scene by the enum name string.
            if (preload.SceneName.Equals(sceneName.ToString()))
            {
                if (preload.DestroyWhenSceneChange)
				{
					AddDestroyPrefabPath(preload.PrefabPath);
				}
				else
				{
					// This adds directly, without the empty or duplicate checks; the load loop
					// still skips empty entries.
					dontDestroyPrefabPath.Add(preload.PrefabPath);
                }
            }
        }
        // Battle scenes also preload the fighters, the street, the spawns and any guide content
        // for the current level.
        if (sceneName == SceneName.Battle)
        {
                HeroData baseHero = DataManager.GetBaseHeroData(GameRunningData.Instance.BattleHero.HeroId);
                AddDontDestroyPrefabPath(baseHero.PrefabPath);
                AddDontDestroyPrefabPath(baseHero.PrefabHeadPath);
                foreach (BattleWeapon weapon in GameRunningData.Instance.BattleHero.Weapons)
                {
                    // Null weapon entries and a WeaponId of 0 are skipped.
                    if (weapon == null)
                        continue;
                    if (weapon.WeaponId != 0)
                    {
                        WeaponData weaponData = DataManager.GetBaseWeaponData(weapon.WeaponId);
                        AddDontDestroyPrefabPath(weaponData.PrefabPath);
                        AddDontDestroyPrefabPath(weaponData.BulletPrefab);
                        AddDontDestroyPrefabPath(weaponData.BulletLinePrefab);
                        AddDontDestroyPrefabPath(weaponData.FirePrefabNamePath);
                        AddDontDestroyPrefabPath(weaponData.BreakFirePrefabNamePath);
                    }
                }
            foreach (BattleHeroData partner in GameRunningData.Instance.BattleAllPartners)
            {
                // Null partners and partners with an EquipIndex of -1 are skipped.
                if (partner == null || partner.EquipIndex == -1)
                    continue;
                HeroData partnerHero = DataManager.GetBaseHeroData(partner.HeroId);
                AddDontDestroyPrefabPath(partnerHero.PrefabPath);
                AddDontDestroyPrefabPath(partnerHero.PrefabHeadPath);
                foreach (BattleWeapon weapon in partner.Weapons)
                {
                    if (weapon == null)
                        continue;
                    if (weapon.WeaponId != 0)
                    {
                        WeaponData weaponData = DataManager.GetBaseWeaponData(weapon.WeaponId);
                        AddDontDestroyPrefabPath(weaponData.PrefabPath);
                        AddDontDestroyPrefabPath(weaponData.BulletPrefab);
                        AddDontDestroyPrefabPath(weaponData.BulletLinePrefab);
                        AddDontDestroyPrefabPath(weaponData.FirePrefabNamePath);
                    }
                }
            }

            LevelData level = DataManager.Levels.GetObject(GameRunningData.Instance.LevelId);
            foreach (StaticStreetData streetData in DataManager.StaticStreetData.Objects)
            {
                // Street objects of the level's street go into the per-scene list.
                if (streetData.StreetId == level.StreetId)
                {
                    string prefabPath = DataManager.StreetDatas.GetObject(streetData.StreetObjId).Prefab;
                    if (!destroyPrefabPath.Contains(prefabPath))
                    {
                        AddDestroyPrefabPath(prefabPath);
                    }
                }
            }
            // Hard levels take their spawner id from Util.GeHardLevelSpawnID; any other level uses
            // its own id.
            int levelSpawnerId = level.Type == (int)Level_Type.Level_hard ? Util.GeHardLevelSpawnID(level.Id) : level.Id;
            foreach (LevelSpawnerData levelSpawnerData in DataManager.GetLevelSpawners(levelSpawnerId).Objects)
            {
                string prefabPath = string.Empty;
                // A spawner row is handled as a zombie when ZombieId is set, and otherwise by its
                // own PrefabPath.
                if (levelSpawnerData.ZombieId != 0)
                {
                    ZombieData zombieData = DataManager.Zombies.GetObject(levelSpawnerData.ZombieId);
                    prefabPath = zombieData.PrefabPath;

                    AddDontDestroySoundPath(zombieData.StartChastSoundPath);
                    AddDontDestroySoundPath(zombieData.AttackSoundPath);
                    AddDontDestroySoundPath(zombieData.DieSoundPath);
                    AddDontDestroySoundPath(zombieData.HurtSoundPath);
                    if (!string.IsNullOrEmpty(zombieData.BulletPath))
                    {
                        AddDontDestroyPrefabPath(zombieData.BulletPath);
                    }

                    // StateId is a string and this is a substring test. When it matches, state
                    // 14's Param1 is parsed as a zombie id and that zombie's prefab is preloaded
                    // as well.
                    if (zombieData.StateId.Contains("14"))
                    {
                        StateData stateData = DataManager.States.GetObject(14);
                        ZombieData ztemp = DataManager.Zombies.GetObject(int.Parse(stateData.Param1));
                        AddDontDestroyPrefabPath(ztemp.PrefabPath);
                    }
                    // For prefab paths containing "Portal", the zombie's ZombieLevel is used as a
                    // street id, and that street's objects are preloaded.
                    if (prefabPath.Contains("Portal"))
                    {
                        foreach (StaticStreetData streetData in DataManager.StaticStreetData.Objects)
                        {
                            if (streetData.StreetId == zombieData.ZombieLevel)
                            {
                                string prefabPath1 = DataManager.StreetDatas.GetObject(streetData.StreetObjId).Prefab;
                                if (!dontDestroyPrefabPath.Contains(prefabPath1))
                                {
                                    AddDontDestroyPrefabPath(prefabPath1);
                                }
                            }
                        }
                    }
                }
                else if (!string.IsNullOrEmpty(levelSpawnerData.PrefabPath))
                {
                    //预加载武器掉落物
                    prefabPath = levelSpawnerData.PrefabPath;
                    // The prefab is loaded only to read the weaponId from its Loot_Weapon
                    // component.
                    GameObject lootPrefab = Resources.Load<GameObject>(prefabPath);
                    Loot_Weapon loot = lootPrefab.GetComponent<Loot_Weapon>();
                    if (loot != null)
                    {
                        AddDontDestroyPrefabPath(PoolManager.WeaponLightFilePath);
                        AddDontDestroyPrefabPath(DataManager.GetBaseWeaponData(loot.weaponId).PrefabPath);
                        AddDontDestroyPrefabPath(DataManager.GetBaseWeaponData(loot.weaponId).BulletPrefab);
                        AddDontDestroyPrefabPath(DataManager.GetBaseWeaponData(loot.weaponId).BulletLinePrefab);
                        AddDontDestroyPrefabPath(DataManager.GetBaseWeaponData(loot.weaponId).FirePrefabNamePath);
                        AddDontDestroyPrefabPath(DataManager.GetBaseWeaponData(loot.weaponId).BreakFirePrefabNamePath);
                    }
                }
                // prefabPath stays empty when neither branch applies, and the adder ignores empty
                // paths.
                AddDontDestroyPrefabPath(prefabPath);

                //预加载掉落物
                if (!string.IsNullOrEmpty(levelSpawnerData.LootPrefabPath))
                {
                    // The loot prefab is loaded to find a Loot_Weapon. If one is present, that
                    // weapon's prefabs are preloaded too.
                    GameObject weaponlootPrefab = Resources.Load<GameObject>(levelSpawnerData.LootPrefabPath);
                    Loot_Weapon loot = weaponlootPrefab.GetComponent<Loot_Weapon>();
                    if (loot != null)
                    {
                        AddDontDestroyPrefabPath(PoolManager.WeaponLightFilePath);
                        AddDontDestroyPrefabPath(DataManager.GetBaseWeaponData(loot.weaponId).PrefabPath);
                        AddDontDestroyPrefabPath(DataManager.GetBaseWeaponData(loot.weaponId).BulletPrefab);
                        AddDontDestroyPrefabPath(DataManager.GetBaseWeaponData(loot.weaponId).BulletLinePrefab);
                        AddDontDestroyPrefabPath(DataManager.GetBaseWeaponData(loot.weaponId).FirePrefabNamePath);
                        AddDontDestroyPrefabPath(DataManager.GetBaseWeaponData(loot.weaponId).BreakFirePrefabNamePath);
                    }
                    AddDontDestroyPrefabPath(levelSpawnerData.LootPrefabPath);
                }
            }

            AddDontDestroyPrefabPath(PoolManager.ZombieAppearFilePath);
            List<GuideData> guidedatas = DataManager.GuideDatas.Objects;
            foreach (GuideData guidedata in guidedatas)
            {
                // A guide row counts when its LevelStart or LevelEnd equals the current level id.
                if (guidedata.LevelStart == level.Id || guidedata.LevelEnd == level.Id)
                {
                    AddDontDestroyPrefabPath("Hud/" + HudType.PanelGuide.ToString());
                    if (!string.IsNullOrEmpty(guidedata.CopyButton) && guidedata.CopyButton.StartsWith("Prefab"))
                    {
                        // Only the part before the first comma is used. Example: "PrefabA,3" adds
                        // "PrefabA".
                        if (guidedata.CopyButton.Contains(","))
                        {
                            AddDestroyPrefabPath(guidedata.CopyButton.Split(',')[0]);
						}
						else
						{
							AddDestroyPrefabPath(guidedata.CopyButton);
						}
					}
					//预加载NPC
					if (!string.IsNullOrEmpty(guidedata.GuideCharacterId))
					{
						// GuideCharacterId is a comma-separated list of guide character ids.
						int[] charIds = Util.GetIntArrayFromString(guidedata.GuideCharacterId, ',');
						foreach (int charId in charIds)
						{
							GuideCharacterData guideCharacter = DataManager.GuideCharacterDatas.GetObject(charId);
							// Non-hero characters use a zombie prefab, while heroes use their UI
							// prefab. Both go into the per-scene list.
							if (!guideCharacter.IsHero)
							{
								ZombieData zombieData = DataManager.Zombies.GetObject(guideCharacter.CharacterId);
								AddDestroyPrefabPath(zombieData.PrefabPath);
							}
							else
							{
								var h = DataManager.GetBaseHeroData(guideCharacter.CharacterId);
							    AddDestroyPrefabPath(h.UIPrefabPath);
							}
						}
					} 
	            }
            }
        }
        #endregion
    }

	/// <summary>
	/// These adders skip empty paths and paths already listed, which keeps each path loaded once
	/// per pass.
	/// </summary>
	private void AddDestroyPrefabPath(string path)
	{
		if (!string.IsNullOrEmpty (path) && !destroyPrefabPath.Contains (path)) {
			destroyPrefabPath.Add (path);
		}
	}
	private void AddDontDestroyPrefabPath(string path)
	{
		if (!string.IsNullOrEmpty (path) && !dontDestroyPrefabPath.Contains (path)) {
			dontDestroyPrefabPath.Add (path);
		}
	}
    private void AddDontDestroySoundPath(string path)
    {
        // Sounds already held in AudioManager.AudioClipPool are skipped, so only clips that are
        // not yet loaded get queued.
        if (!string.IsNullOrEmpty(path) && !dontDestroySoundPath.Contains(path) && !AudioManager.AudioClipPool.ContainsKey(path))
        {
            dontDestroySoundPath.Add(path);
        }
    }
}
