/*
 * Builds and runs a single battle. Awake publishes the static instance and caps the frame rate.
 * Start calls LoadLevel for level data, music and quest objectives, then LoadHero for partners and
 * the main hero, adds one CharacterSpawner per chosen spawn row and opens any start guide.
 * Listeners added in OnEnable turn character deaths into slow-motion and achievement counts, and
 * route quest finish and battle completion into the results flow. Endings run through Complete or
 * GameOver into ShowBattleStats, whose Clear call sets isComplete so later deaths are ignored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Broadcast;

public class BattleScene : MonoBehaviour
{
    /// <summary>
    /// Fighting-power advantage over the level's recommendation as a fraction. It is set in
    /// LoadLevel, held between -0.1 and 1.0, and forced to 0 in endless levels.
    /// </summary>
    public float FightingBuff = 0.0f;
    private float FightingBuffMax = 1.0f;
    private float FightingBuffMin = -0.1f;

    public int LootWeaponID;

    public Quest quest;
    public Transform enemiesRoot;
    public Transform otherObjectRoot;

    public float PlayTime;
    public int _fireCounter;
    public int _hitCounter;
    public int maxCombo;
    public float lastBreakTime = 0; 
    public Character hero;
    public List<Character> partner = new List<Character>();
    public LevelData levelData;
    public bool isComplete;

    /// <summary>
    /// Set by KillAllenemies and cleared only in Start; while it is set, OnKillZombie ignores
    /// deaths.
    /// </summary>
    private bool KillAllenemiesFlag;
    private static BattleScene _instance;

    //------------------------------------------------------
    //for move range limit
    public Vector2 heroMoveRangeCorrrect = new Vector2(0,0);

    public List<Zombie> currBreakZombie = new List<Zombie>();

    private QuestObjective_Stage questObjective_stage;

    public int currHeroStage = 0;

    /// <summary>
    /// Vertical move limits, copied from the level data in LoadLevel.
    /// </summary>
    public float moveRangeYMin = 0;
    public float moveRangeYMax = 0;

    public Trap_PoisonGas scenePoisonGas;
    public PoisionGas_Scene scenePoisionGas_Scene;
    public Trap_LightScreen lightScreen;

    /// <summary>
    /// Damage multiplier that grows by 0.002 per combo count: a combo of 50 gives 1.0 + 50 × 0.002
    /// = 1.1.
    /// </summary>
    public float comboDamageScale
    {
        get
        {
            return 1.0f + (float)Combo.ComboCounter * 0.002f;
        }
    }

    /// <summary>
    /// Fraction of shots that hit. Before any shot is counted it reports 1.0 instead of dividing by
    /// zero; 30 hits from 40 shots gives 0.75.
    /// </summary>
    public float HitRate
    {
        get
        {
            return _fireCounter == 0 ? 1.0f : (float)_hitCounter / (float)_fireCounter;
        }
    }

    /// <summary>
    /// Assigned in Awake, so it is null until a BattleScene has woken, and a later Awake replaces
    /// an earlier instance.
    /// </summary>
    public static BattleScene Instance
    {
        get
        {
            return _instance;
        }
    }

	void Awake ()
    {
        //设置帧率
        Application.targetFrameRate = 30;
        _instance = this;
    }

    /// <summary>
    /// LoadLevel has to run first because every later step reads levelData. Partners load before
    /// the main hero, and the flag named first decides whether the empty partner life bars stay
    /// visible.
    /// </summary>
    void Start ()
    {
        isComplete = false;
		heroDieTime = 0;
        KillAllenemiesFlag = false;

        //Show the empty lifebars after level 3
        BattleUIController.Instance.partner2LifeBar_empty.SetActive((GameRunningData.Instance.CurrLevel > 3));
        BattleUIController.Instance.partnerLifeBar_empty.SetActive((GameRunningData.Instance.CurrLevel > 3));
        LoadLevel(); 

        // Stays true, keeping the empty partner bars on, unless hero 81 is inserted below or the
        // gift partner is already owned.
        bool first = true;
        //LoadHero
        if (levelData.Id == 4 || levelData.Id == 5)
        {
            bool inputHimself = true;
            int ii = 0;
            foreach (BattleHeroData bhdata in GameRunningData.Instance.BattleAllPartners)
            {
                if (bhdata.EquipIndex != -1)
                {
                    LoadHero(Util.GetCurrMaxID(false, bhdata.HeroId), bhdata.Weapons, ii);
                    ii++;
                    if (ii == 1)
                    {
                        if (Util.GetOriginalIDEqual(bhdata.HeroId, 81))
                        {
                            inputHimself = false;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }

            if (inputHimself == true)
            {
                first = false;
                // Hero 81 goes in with only its favorite weapon in slot 0; LoadHero skips the two
                // null slots.
                BattleHeroData newBHdata = new BattleHeroData()
                {
                    HeroId = 81,
                    Weapons = new BattleWeapon[] { new BattleWeapon() { WeaponId = DataManager.GetBaseHeroData(81).FavoriteWeaponID }, null, null },
                };
                LoadHero(newBHdata.HeroId, newBHdata.Weapons, ii);
            }
        }
        else
        {
            // Elsewhere every equipped partner loads, numbered by its position among the equipped
            // ones; only indices 0 and 1 get their own life bar and position offset.
            int ii = 0;
            foreach (BattleHeroData bhdata in GameRunningData.Instance.BattleAllPartners)
            {
                if (bhdata.EquipIndex != -1)
                {
                    LoadHero(Util.GetCurrMaxID(false, bhdata.HeroId), bhdata.Weapons, ii);
                    ii++;
                }
            }
        }

        // A stored use counter (default 3) and a request flag (default false) gate the hero swap
        // below.
        int numOfChangeWeapon = GameRunningData.LoadData<int>(Pref_Key.ShiYongWFZ.ToString(), 3);
        bool isOpenWFZ = GameRunningData.LoadData<bool>(Pref_Key.ShiYongWFZF.ToString(), false);
        // On level 10, if hero 4 is not owned and the flag is set with uses left, hero 4 replaces
        // the main hero for this battle. One use is spent and the flag is cleared before loading.
        if (Util.IsHaveHero(4) == false && levelData.Id == 10 && isOpenWFZ == true && numOfChangeWeapon > 0)
        {
            GameRunningData.SaveData(Pref_Key.ShiYongWFZ.ToString(), numOfChangeWeapon - 1);
            GameRunningData.SaveData(Pref_Key.ShiYongWFZF.ToString(), false);
            
            // The current main hero's level, read from its highest ID, is carried over to hero 4
            // through Util.GetWeaponHeroID.
            int heroId = Util.GetCurrMaxID(false, GameRunningData.Instance.BattleHero.HeroId);
            int heroIdLevel = Util.GetLevel(heroId);
            heroId = Util.GetWeaponHeroID(4, heroIdLevel);

            // Slot 0 gets the new hero's favorite weapon at the level of the weapon now in slot 0.
            int weaponId = Util.GetCurrMaxID(true, GameRunningData.Instance.BattleHero.Weapons[0].WeaponId);
            int weaponLevel = Util.GetLevel(weaponId);

            HeroData hdata = DataManager.GetBaseHeroData(heroId);
            int newFId = Util.GetWeaponHeroID(hdata.FavoriteWeaponID, weaponLevel);

            BattleWeapon[] newWeapon = new BattleWeapon[] { new BattleWeapon() { WeaponId = newFId }, null, null };
            // Slots 1 and 2 keep their weapon IDs in fresh objects, and LoadHero fills in the
            // ammo. BattleHero.Weapons must hold at least three entries.
            for (int i = 1; i < 3; i++)
            {
                BattleWeapon weapon = GameRunningData.Instance.BattleHero.Weapons[i];
                if (weapon == null)
                {
                    newWeapon[i] = null;
                }
                else
                {
                    newWeapon[i] = new BattleWeapon() { WeaponId = weapon.WeaponId };
                }
            }

            LoadHero(heroId, newWeapon);
        }
        else
        {
            // Normally slot 0 of the shared BattleHero record is overwritten with the hero's
            // favorite weapon at its highest ID, so whatever slot 0 held before is replaced.
            HeroData hdata = DataManager.GetBaseHeroData(GameRunningData.Instance.BattleHero.HeroId);
            int fId = hdata.FavoriteWeaponID;

            GameRunningData.Instance.BattleHero.Weapons[0] = new BattleWeapon() { WeaponId = Util.GetCurrMaxID(true, fId) };
            LoadHero(Util.GetCurrMaxID(false, GameRunningData.Instance.BattleHero.HeroId), GameRunningData.Instance.BattleHero.Weapons);
        }

        // Owning the hero named by the partner gift's extra data also hides the empty partner
        // bars.
        GiftData gData = DataManager.GiftDatas.GetObject((int)GiftData.Gift_ID.HUOBAN_GIFT);
        //Only one partner
        if (Util.IsHaveHero(gData.Gift1ExtraData))
        {
            first = false;
        }

        if (first == false)
        {
            BattleUIController.Instance.partner2LifeBar_empty.SetActive(false);
            BattleUIController.Instance.partnerLifeBar_empty.SetActive(false);
        }

        //Resouce data
        if (levelData.Type != (int)Level_Type.Level_Endless)
        {
            // Hard levels read spawn rows from a mapped ID. Rows marked 1 are skipped on hard and
            // rows marked 2 on normal; other non-endless types keep rows of either mark.
            int id = levelData.Type == (int)Level_Type.Level_hard ? Util.GeHardLevelSpawnID(levelData.Id) : levelData.Id;

            foreach (LevelSpawnerData item in DataManager.GetLevelSpawners(id).Objects)
            {
                if (levelData.Type == (int)Level_Type.Level_hard)//if hard stage
                {
                    if (item.NormalOrHard == 1)
                        continue;
                }
                else if (levelData.Type == (int)Level_Type.Level_normal)//if normal stage
                {
                    if (item.NormalOrHard == 2)
                        continue;
                }
                // Each remaining row is kept by its own probability, since Random.value above
                // Probability skips it. A value of 0.3 keeps the row in about 30% of battles, and
                // 1.0 always keeps it.
                if (UnityEngine.Random.value > item.Probability)
                    continue;			
                // Each kept row becomes a separate CharacterSpawner on this object, with
                // enemiesRoot as its parent.
                CharacterSpawner spawner = gameObject.AddComponent<CharacterSpawner>();
                spawner.parent = enemiesRoot;
                spawner.data = item;			
            }
        }

        // At battle start, HUD listeners get a stage value of 0 and a gold and gem refresh.
        BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.ON_STAGE_COMPLETE.ToString(), 0);
        BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());

        StartGuide();
    }

    /// <summary>
    /// These listeners are paired with OnDisable, so a disabled or destroyed scene stops receiving
    /// broadcasts. OnEnable runs before Start, so they are already live while the battle loads.
    /// </summary>
    void OnEnable()
    {
        BroadcastMsg.Instance.AddListener<Character>(MSG_HUD.CHARACTER_DIE.ToString(), OnKillZombie);
        BroadcastMsg.Instance.AddListener(MSG_HUD.QUEST_FINISH.ToString(), OnQuestFinish);
        BroadcastMsg.Instance.AddListener(MSG_HUD.BATTLE_COMPLETE.ToString(), ShowBattleStats);
    }

    void OnDisable()
    {
        BroadcastMsg.Instance.ReleaseListener<Character>(MSG_HUD.CHARACTER_DIE.ToString(), OnKillZombie);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.QUEST_FINISH.ToString(), OnQuestFinish);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.BATTLE_COMPLETE.ToString(), ShowBattleStats);
    }

    /// <summary>
    /// Restores normal time scale, then reopens the guide of the first entry whose LevelStart
    /// matches this level. Removing its zone from the finished list and saving makes that guide
    /// show on every start of the level.
    /// </summary>
    void StartGuide()
    {
        TimeManager.SetTimeScale(1.0f);

        foreach (GuideData item in DataManager.GuideDatas.Objects)
        {
            if(levelData.Id == item.LevelStart)
            {
                GameRunningData.Instance.FinishedGuideZoneID.Remove(item.ZoneId);
                GameRunningData.Save();
                Util.OpenGuide(item.ZoneId);
                break;
            }
        }
    }

    /// <summary>
    /// Reads the level selected in GameRunningData and sets the move limits, FightingBuff, music
    /// and quest components. For FightingBuff, 1200 fighting against 1000 recommended gives 0.2;
    /// 800 gives -0.2, clamped to -0.1; 2500 gives 1.5, clamped to 1.0. Multiplying by 1.0f makes
    /// the division floating-point.
    /// </summary>
    void LoadLevel()
    {
        levelData = DataManager.Levels.GetObject(GameRunningData.Instance.LevelId);
        moveRangeYMin = levelData.MoveRangeYMin;
        moveRangeYMax = levelData.MoveRangeYMax;

        FightingBuff = (FightingControler.GetAllFighting()-levelData.RecommendedFighting)*1.0f/levelData.RecommendedFighting;
        FightingBuff = Mathf.Clamp(FightingBuff, FightingBuffMin, FightingBuffMax);
        if (levelData.Type == (int)Level_Type.Level_Endless)
            FightingBuff = 0;

        if (levelData.Type != (int)Level_Type.Level_Endless)
        {
            // Starts from a random battle track, replaced by the track indexed by the street's
            // original ID when that index is in range.
            string path = AudioManager.BattleBgMusicFilePath[UnityEngine.Random.Range(0, AudioManager.BattleBgMusicFilePath.Length)];
            //按照street设置
            int realPath = Util.GetOriginalID(levelData.StreetId);
            if (realPath < AudioManager.BattleBgMusicFilePath.Length)
            {
                path = AudioManager.BattleBgMusicFilePath[realPath];
            }

            if (levelData.Type == (int)Level_Type.Level_Endless)
            {
                path = AudioManager.EndlessBossFilePath;
            }
            AudioManager.Instance.PlayMusic(path, 0.5f);		
        }

        quest = gameObject.AddComponent<Quest>();

        // The objective component type is found by name, so QuestObjectiveType "Boss" yields
        // QuestObjective_Boss; the type string must match an existing class.
        QuestObjective objective = gameObject.AddComponent(System.Type.GetType("QuestObjective_" + levelData.QuestObjectiveType)) as QuestObjective;
        objective.Init(levelData.QuestObjectiveTarget, levelData.QuestObjectiveParam);
        // Endless objectives pair with the endless stage tracker, and all others with the normal
        // one.
        if(objective is QuestObjective_EndLess)
        {
            questObjective_stage = gameObject.AddComponent<QuestObjective_StageForEndless>();
        }
        else
        {
            questObjective_stage = gameObject.AddComponent<QuestObjective_Stage>();
        }


        quest.objectives = objective;

        // Stage targets and camera X ranges are parsed from strings in the level data. Survive
        // objectives pass 3 as the last Init argument; every other objective passes 0.
        int[] tmp = Util.GetIntArrayFromString(levelData.StageQuestObjectiveTarget);
        int[] tmp2 = Util.GetIntArrayFromString(levelData.CameraRangeX);

        float t = (objective is QuestObjective_Survive) ? 3 : 0;
        questObjective_stage.Init(tmp, tmp2, t);
        quest.objectives_stage = questObjective_stage;

    }

	/// <summary>
	/// Counts GameOver calls in this battle and is reset in Start. In endless levels the fourth
	/// death ends the battle without a resurrection offer.
	/// </summary>
	public int heroDieTime = 0;
    /// <summary>
    /// Borrows the hero's prefab from the pool and sets it up as the main hero or a partner. It
    /// fills the weapon slots, wires the life bar and head icon into the HUD, places the hero at
    /// the level start and adds a heavy, non-rotating, gravity-free Rigidbody2D. Index 0 uses the
    /// first partner bar and Util.PartnerPos1, and 1 uses the second bar and PartnerPos2. Any other
    /// value keeps the first bar and leaves PartnerPos1 unchanged.
    /// </summary>
    public void LoadHero(int HeroId, BattleWeapon[] Weapons, int index = 0)
    {
        int id = HeroId;
        HeroData data = DataManager.GetBaseHeroData(id);

        GameObject obj = PoolManager.Instance.BorrowResource(data.PrefabPath);
        Character mainCharacter = obj.GetComponent<Character>();

        if (data.Type == (int)CharacterType.ZhuJue)
        {
            hero = mainCharacter;
            // The second argument is true only during the first two seconds of PlayTime.
            CameraManager.Instance.CameraFollower.Init(obj.transform, PlayTime < 2);//The first modle must not drag
        }

        mainCharacter.id = id;
        mainCharacter.Init(null);

        if (mainCharacter.IsHero())
        {
            // This local shadows the hero field; this.hero below still means the main character.
            Hero hero = mainCharacter as Hero;

            hero.weaponMount.DestroyAllChild();

            // Weapons are compacted into the three slots, skipping null entries and ID 0: {null,
            // 12, 0} gives slot 0 weapon 12 and weaponIndex 0. Each kept weapon starts with full
            // AmmoCapacity and one ammo box. weaponIndex stays -1 when no weapon is kept.
            hero.weaponIndex = -1;
            hero.weapons = new BattleWeapon[3];

            int index2 = 0;
            for (int i = 0; i < Weapons.Length; i++)
            {
                BattleWeapon weapon = Weapons[i];
                if (weapon != null && weapon.WeaponId != 0)
                {
                    WeaponData wData = DataManager.GetBaseWeaponData(weapon.WeaponId);
                    hero.weapons[index2] = new BattleWeapon()
                    {
                        WeaponId = weapon.WeaponId,
                        Ammo = wData.AmmoCapacity,
                        AmmoBox = 1,
                    };

                    if (hero.weaponIndex < 0)
                    {
                        hero.weaponIndex = index2;
                    }
                    index2++;
                }
            }

            hero.InitWeapon();

            if (data.Type == (int)CharacterType.ZhuJue)
            {
                // The main hero's bar mirrors onto the HUD's main life bar.
                hero.lifeBar.subsidiaryLifebar = BattleUIController.Instance.lifeBar;
                hero.lifeBar.subsidiaryLifebar.Init(hero.defenceType);

                Transform head = PoolManager.Instance.BorrowResource(data.PrefabHeadPath).transform;
                BattleUIController.Instance.avatar.DestroyAllChild();
                BattleUIController.Instance.avatar.AttachChild(head, true);
                BattleUIController.Instance.level.text = "LV." + Util.GetLevel(id);

                // Head sprites are drawn 3 depth steps above their prefab values.
                foreach (UI2DSprite sprite in head.GetComponentsInChildren<UI2DSprite>())
                {
                    sprite.depth += 3;
                }

                {
                    Transform root = BattleUIController.Instance.DaZhao_RollButton.transform.FindChild("Root");
                    root.SetChildActive(data.PrefabName);

                    root = BattleUIController.Instance.daoButton.transform.FindChild("Root");
                    root.SetChildActive(data.PrefabName);
                }

                // Weapon buttons 1 and 2 are told to refresh for the newly loaded main hero.
                BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.REFRESH_WEAPON_BUTTON.ToString(), 1);
                BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.REFRESH_WEAPON_BUTTON.ToString(), 2);
                // The main hero has no offset, so it stands exactly at the start point.
                hero.PartnerPos1 = Vector3.zero;
            }
            else if (data.Type == (int)CharacterType.HuoBan)
            {
                // Every partner joins the list that Rseurrection walks.
                partner.Add(hero);
                
                LifeBar parentLifeBar = BattleUIController.Instance.partnerLifeBar;
                if (index == 0)
                {
                    BattleUIController.Instance.partnerLifeBar.gameObject.SetActive(true);
                    parentLifeBar = BattleUIController.Instance.partnerLifeBar;

                    hero.PartnerPos1 = Util.PartnerPos1;
                    BattleUIController.Instance.partnerLifeBar_empty.SetActive(false);
                }
                else if (index == 1)
                {
                    BattleUIController.Instance.partner2LifeBar.gameObject.SetActive(true);
                    parentLifeBar = BattleUIController.Instance.partner2LifeBar;

                    hero.PartnerPos1 = Util.PartnerPos2;
                    BattleUIController.Instance.partner2LifeBar_empty.SetActive(false);
                }

                parentLifeBar.gameObject.SetActive(true);
                Transform parent = parentLifeBar.transform.FindChild("Head");
                
                
                // Partners share the main hero's move range. In Start the partners load before the
                // main hero, so this copy happens only for partners loaded afterwards.
                if(this.hero != null)
                {
                    hero.moveRange = this.hero.moveRange;
                }

                hero.lifeBar.subsidiaryLifebar = parentLifeBar;
                hero.lifeBar.subsidiaryLifebar.Init(hero.defenceType);           

                Transform head = PoolManager.Instance.BorrowResource(data.PrefabHeadPath).transform;

                parent.DestroyAllChild();
                parent.AttachChild(head, true);

                foreach (UI2DSprite sprite in head.GetComponentsInChildren<UI2DSprite>())
                {
                    sprite.depth += 3;
                }
            }

            // The start point is (StartX, -0.5) plus the partner offset.
            obj.transform.position = (new Vector3(levelData.StartX, -0.5f, 0)) + hero.PartnerPos1;
            
            // The per-hero damage counters restart from zero on every load.
            hero.m_DamageOutput = 0.0f;
            hero.m_DamageOutputTimes = 0.0f;
            hero.m_TakeDamage = 0.0f;
            hero.m_TakeDamageTimes = 0.0f;
        }

        // AddMissingComponent reuses a body left on a pooled object. Mass and drag of 100 make the
        // character hard to push and stop it quickly; gravity is off and rotation is frozen.
        Rigidbody2D r = NGUITools.AddMissingComponent<Rigidbody2D>(obj);
        r.mass = 100;
        r.drag = 100;
        r.constraints =  RigidbodyConstraints2D.FreezeRotation;
        r.gravityScale = 0;

        // Cleared on every load, whether for the main hero or a partner.
        LootWeaponID = - 1;
    }

    /// <summary>
    /// Returns every active Character below enemiesRoot, dying ones included;
    /// GetComponentsInChildren skips inactive objects by default.
    /// </summary>
    public Character[] GetEnemies()
    {
        return enemiesRoot.GetComponentsInChildren<Character>();
    }

    /// <summary>
    /// Projects the hero's position through the camera that renders its layer, sets depth 1 and
    /// unprojects with the main camera. That point and 100 are then passed to every gold pickup
    /// under enemiesRoot.
    /// </summary>
    public void GetGoldInScreen()
    {
        Loot_Gold[] objs = enemiesRoot.GetComponentsInChildren<Loot_Gold>();
        if (objs == null)
        {
            return;
        }

        GameObject obj = hero.gameObject;
        Camera UICamera = NGUITools.FindCameraForLayer(obj.layer);
        Vector3 inScreenPos = UICamera.WorldToScreenPoint(obj.transform.position);
        inScreenPos.z = 1.0f;
        inScreenPos = UnityEngine.Camera.main.ScreenToWorldPoint(inScreenPos);

        foreach (Loot_Gold it in objs)
        {
            it.GoldInScreen(inScreenPos, 100);
        }
    }

    /// <summary>
    /// Uses the same projection as GetGoldInScreen, applied to gem pickups.
    /// </summary>
    public void GetGemInScreen()
    {
        Loot_Gem[] objs = enemiesRoot.GetComponentsInChildren<Loot_Gem>();
        if (objs == null)
        {
            return;
        }

        GameObject obj = hero.gameObject;
        Camera UICamera = NGUITools.FindCameraForLayer(obj.layer);
        Vector3 inScreenPos = UICamera.WorldToScreenPoint(obj.transform.position);
        inScreenPos.z = 1.0f;
        inScreenPos = UnityEngine.Camera.main.ScreenToWorldPoint(inScreenPos);

        foreach (Loot_Gem it in objs)
        {
            it.GemInScreen(inScreenPos, 100);
        }
    }

    /// <summary>
    /// Counts deaths since the last reset; Update clears it every 0.2 seconds along with
    /// _slowEffectTimer.
    /// </summary>
    int _slowEffectCounter = 0;
    /// <summary>
    /// Ignored once the battle is complete, during KillAllenemies, or while the main hero is dying.
    /// Five counted deaths before the 0.2-second timer lapses, or any single boss or elite death,
    /// trigger one slow zoom on the dead character and restart the window. Zombie deaths also raise
    /// the kill achievement count, and boss deaths raise the boss count as well.
    /// </summary>
    void OnKillZombie(Character param)
    {
        if (isComplete || KillAllenemiesFlag || hero.Dying)
            return;

        _slowEffectCounter++;
        if (_slowEffectCounter >= 5)
        {
            _slowEffectTimer = 0;
            _slowEffectCounter = 0;
            CameraManager.Instance.SlowAndZoomIn(0.2f, param.transform.position, 1.5f, 2f, 0.0f);
        }
        else
        {
            if (param.type == (int)CharacterType.BossZombie || param.type == (int)CharacterType.EliteZombie)
            {
                _slowEffectTimer = 0;
                _slowEffectCounter = 0;
                CameraManager.Instance.SlowAndZoomIn(0.2f, param.transform.position, 1.5f, 2f, 0.0f);
            }
        }

        //成就相关
        if (param.IsZombie())
        {
            GameRunningData.Instance.AchievementKill++;
            if (param.type == (int)CharacterType.BossZombie)
            {
                GameRunningData.Instance.AchievementBoss++;
            }
        }
    }

    float _slowEffectTimer = 0;
    /// <summary>
    /// PlayTime stops while the main hero is missing, not a Hero, ignoring updates, dying, in
    /// DaoSkill or Breaking. A tick fires when the whole-second part grows, e.g. from 2.97 to 3.01.
    /// A frame longer than a second still gives only one tick.
    /// </summary>
    void Update ()
    {
        _slowEffectTimer += Time.deltaTime;
        if (_slowEffectTimer > 0.2f)
        {
            _slowEffectTimer = 0;
            _slowEffectCounter = 0;
        }

        Hero h = hero as Hero;
        if (h == null)
            return;
        if (h.ignoreUpdate)
            return;

        if (h.Dying || h.heroState == HeroState.DaoSkill || h.heroState == HeroState.Breaking)
            return;

        float temp = PlayTime;
        PlayTime += Time.deltaTime;

        if ((int)temp < (int)PlayTime)//每秒一次
        {
            BroadcastMsg.Instance.Broadcast(MSG_HUD.BATTLE_PLAY_TIME_TICK.ToString());
        }
	}

    

    /// <summary>
    /// StopAllCoroutines does not cancel a pending Invoke, so a scheduled ShowBattleStats still
    /// runs.
    /// </summary>
    void Clear()
    {
        StopAllCoroutines();
        isComplete = true;
    }

    /// <summary>
    /// Gold objectives complete after 3 seconds and return. Boss objectives first kill the
    /// remaining zombies and then complete. Escape objectives do not complete here, and every other
    /// objective completes after 3 seconds.
    /// </summary>
    public void OnQuestFinish()
    {
        AudioManager.PlaySound(GetHero().heroData.BattleWinSound, 0.1f);
        if (quest.objectives is QuestObjective_Gold)
        {
            Complete(true, 3f);
            return;
        }
        else if (quest.objectives is QuestObjective_Boss)
        {
            KillAllenemies(true);
        }

        if ((quest.objectives is QuestObjective_Escape) == false)
        {
            Complete(true, 3f);
        }
    }

    /// <summary>
    /// Places at most one plane. Its name is the last segment of the prefab path, so a path ending
    /// in "/Plane" looks for a child named Plane under otherObjectRoot and stops if one is found. A
    /// posx of 0 means the hero's x. Unless isYZero is set, y is the move-range edge farther from
    /// the hero: the top edge, or the bottom edge plus 0.8. With a range of -2 to 1 and hero y 0,
    /// d1 is 1 and d2 is 2, giving -1.2.
    /// </summary>
    public void ShowPlane(float posx = 0,bool isYZero = false)
    {

        string path = PoolManager.CompleteAircraftFilePath;
        path = path.Replace("\\", "/");
        int l = path.LastIndexOf("/");
        int ll = path.Length - l - 1;
        string name = path.Substring(l + 1, ll); 
        Transform aircraft = otherObjectRoot.FindChild(name);
        if (aircraft != null)
        {
            return;
        }
        if (posx == 0)
        {
            posx = hero.transform.position.x;
        }
        float posy = 0;
        if (isYZero == false)
        {
            float d1 = hero.moveRange.yMax - hero.transform.position.y;
            float d2 = hero.transform.position.y - hero.moveRange.yMin;
            posy = (d1 > d2) ? hero.moveRange.yMax : (hero.moveRange.yMin + 0.8f);
        }

        aircraft = PoolManager.Instance.BorrowResource(path).transform;
        aircraft.name = name;
        otherObjectRoot.AttachChild(aircraft, false);
        aircraft.transform.SetX(posx);
        aircraft.transform.SetY(posy);
    }

    /// <summary>
    /// Stops the battle, then loads the main menu for level 0 and the Level scene for any other
    /// level.
    /// </summary>
    public void Back()
    {
        Clear();

        if (GameRunningData.Instance.LevelId == 0)
        {
            (HudManager.Instance.OpenHud(HudType.PanelLoading).BaseWin as Loading).ApplicationLoadLevel(SceneName.MainMenu);
        }
        else
        {
            (HudManager.Instance.OpenHud(HudType.PanelLoading).BaseWin as Loading).ApplicationLoadLevel(SceneName.Level);
        }
    }

    /// <summary>
    /// Win effects come first: a win light, skipped for Survive, Escape and Gold objectives, and
    /// pulling gold and gems toward the hero. Level -1 then sets CurrLevel to -1 and LevelId to 0,
    /// saves and reloads the Battle scene, win or lose. Otherwise a win reopens the first guide
    /// whose LevelEnd matches and shows stats after delayTime only if no guide opened. A loss shows
    /// stats at once.
    /// </summary>
    public void Complete(bool win, float delayTime = 0)
    {
        if (win)
        {
            if (levelData.QuestObjectiveType.Equals("Survive"))
            { }
            else if (levelData.QuestObjectiveType.Equals("Escape"))
            { }
            else if (levelData.QuestObjectiveType.Equals("Gold"))
            { }
            else
            {
                GameObject newAircraft = PoolManager.Instance.BorrowResource(PoolManager.WinLightFilePath);
                // The light's PlayOnceAnimation is given its pool and root object, and the light
                // is parented beside the UI camera at unit scale.
                newAircraft.GetComponentInChildren<PlayOnceAnimation>().pool = PoolManager.Instance._resourcePool[PoolManager.WinLightFilePath];
                newAircraft.GetComponentInChildren<PlayOnceAnimation>().returnObj = newAircraft;
                newAircraft.transform.parent =  BattleUIController.Instance.uiCamera.transform.parent;
                newAircraft.transform.localScale = Vector3.one;
            }

            GetGoldInScreen();
            GetGemInScreen();
        }

        if (levelData.Id == -1)
        {
            GameRunningData.Instance.CurrLevel = levelData.Id;
            GameRunningData.Instance.LevelId = GameRunningData.Instance.CurrLevel + 1;
            GameRunningData.Save();

            (HudManager.Instance.OpenHud(HudType.PanelLoading).BaseWin as Loading).ApplicationLoadLevel(SceneName.Battle);
        }
        else if (win)
        {
            bool hasGuide = false;
            foreach (GuideData item in DataManager.GuideDatas.Objects)
            {
                if (item.LevelEnd == levelData.Id)
                {
                    GameRunningData.Instance.FinishedGuideZoneID.Remove(item.ZoneId);
                    GameRunningData.Save();
                    hasGuide = Util.OpenGuide(item.ZoneId);
                    break;
                }
            }
            // Invoke looks the method up by name, so renaming ShowBattleStats breaks this call.
            if(hasGuide == false)
                Invoke("ShowBattleStats", delayTime);
        }
        else
        {
            ShowBattleStats();
        }
    }

    /// <summary>
    /// Clear runs first, setting isComplete so OnKillZombie ignores later deaths. Endless levels
    /// open the endless results panel and others the normal one. The BATTLE_COMPLETE broadcast also
    /// calls this method.
    /// </summary>
    private void ShowBattleStats()
    {
        Clear();
        if (levelData.Type == (int)Level_Type.Level_Endless)
        {
            (HudManager.Instance.OpenHud(HudType.PanelBattleStatsEndless).BaseWin as GloryUIControler).Show();
        }
        else
        {
            (HudManager.Instance.OpenHud(HudType.PanelBattleStats).BaseWin as BattleStatsPanelController).Show();
        }
    }

    /// <summary>
    /// A failed objective ends the battle as a loss, and so does a fourth death in an endless
    /// level, where heroDieTime exceeds 3. Otherwise the resurrection gift is offered, and the
    /// second callback passed to it ends the battle as a loss.
    /// </summary>
    public void GameOver()
    {
        heroDieTime++;
        if (quest.objectives.isFailed == true)
        {
            CallbackBuyRseurrectionFailed(null);
        }
        else if (levelData.Type == (int)Level_Type.Level_Endless && heroDieTime > 3)
        {
            CallbackBuyRseurrectionFailed(null);
        }
        else
        {
            GiftControler.Instance.ShowFuHuoGift(null,()=>{
                CallbackBuyRseurrectionFailed(null);
            });
        }
    }

    /// <summary>
    /// Hides the main hero and completes as a loss. That shows the stats panel at once unless the
    /// level is -1.
    /// </summary>
    public void CallbackBuyRseurrectionFailed(BuyData _item)
    {
        hero.gameObject.SetActive(false);
        Complete(false);
    }

    /// <summary>
    /// Spawns the resurrection fighter under enemiesRoot with its pool. Its bomb damage is the
    /// level's FighterBombDamage, multiplied in endless levels by the current endless stage's
    /// DamageScale.
    /// </summary>
    public void CallbackBuyRseurrectionSuccess(BuyData _item)
    {
        Transform aircraft = PoolManager.Instance.BorrowResource(PoolManager.ResurrectionFighterFilePath).transform;
        enemiesRoot.AttachChild(aircraft, false);
        aircraft.GetComponent<ResurrectionFighter>().Init(PoolManager.Instance._resourcePool[PoolManager.ResurrectionFighterFilePath]);

        float v = levelData.FighterBombDamage;
        if(levelData.Type == (int)Level_Type.Level_Endless)
        {
            QuestObjective_StageForEndless qo = quest.objectives_stage as QuestObjective_StageForEndless;
            v *= qo.levelData.DamageScale;
        }
        aircraft.GetComponent<ResurrectionFighter>().Show(8, 0.6f, 0.2f, v);
    }

    /// <summary>
    /// Revives the main hero, then each partner, which must be a Hero. Any partner more than 4
    /// units away horizontally is pulled to 1 unit left of the hero. After a slow zoom, every
    /// non-dying Zombie within 4 units horizontally and 3 vertically of the hero is knocked back
    /// with 2.
    /// </summary>
    public void Rseurrection()
    {
        (hero as Hero).Resurrection();
        foreach (Character item in partner)
        {
            Vector3 p = item.transform.position;
            if (Mathf.Abs(hero.transform.position.x - p.x) > 4)
            {
                p.x = hero.transform.position.x - 1;
                item.transform.position = p;
            }
            (item as Hero).Resurrection();
        }

        CameraManager.Instance.SlowAndZoomIn(0.9f, hero.transform.position, 1.3f, 0.6f, 0.0f);

        Character[] enemies = GetEnemies();

        foreach (Character item in enemies)
        {
            if (item.Dying)
                continue;

            if ((item is Zombie) == false)
                continue;

            Vector3 v = item.transform.position - hero.transform.position;
            if ((item is Zombie) && (Mathf.Abs(v.x) <= 4) && (Mathf.Abs(v.y) <= 3))
            {
                item.Knockback(2);
            }
        }
    }

    /// <summary>
    /// Adds directly to the running totals with no bounds check, then broadcasts a refresh; it does
    /// not call Save.
    /// </summary>
    public void AddGoldAndGem(int gold, int gem)
    {
        GameRunningData.Instance.GoldSize += gold;
        GameRunningData.Instance.GemSize += gem;        

        BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());
    }

    /// <summary>
    /// Counts a label up from its current integer text by value over duration seconds, then sets
    /// the exact total. For example, 100 plus 50 over 0.2 s reads 125 at 0.1 s and ends at 150.
    /// int.Parse throws if the label text is not an integer.
    /// </summary>
    IEnumerator AddTextNum(UILabel label, int value, float duration = 0.2f)
    {
        int num = int.Parse(label.text);
        float t = 0.0f;
        while (t < duration)
        {
            label.text = (num + (int)(value * t / duration)).ToString();
            yield return new WaitForFixedUpdate();
            t += Time.deltaTime;
        }
        label.text = (num + value).ToString();
    }

    //To kill all zombies. But what about if it has boss or partner?
    //Answer: boss is a zombie. And partner does't be killed; 
    public void KillAllenemies(bool onlyZombie)
    {
        // Setting the flag first makes OnKillZombie ignore the deaths this causes, so no slow zoom
        // or achievement counts happen. The flag stays set for the rest of the battle. With
        // onlyZombie false, every non-dying Character under enemiesRoot dies.
        KillAllenemiesFlag = true;
        Character[] enemies = GetEnemies();

        foreach (Character item in enemies)
        {
            if (item.Dying)
                continue;

            if (onlyZombie && (item is Zombie) == false)
                continue;

            item.Die();
        }
    }

    /// <summary>
    /// Returns null when the main character is not a Hero.
    /// </summary>
    public Hero GetHero()
    {
        Hero h = hero as Hero;
        return h;
    }
}
